namespace GoogleMobileAds.Api
{
    /// <summary>
    /// Allows user to set an mutually exclusive ad position for banner view.
    /// </summary>
    public enum AdPosition
    {
      /// <summary>
      /// Explicit values keep these stable for native code.
      /// </summary>
      Top = 0,
      Bottom = 1,
      TopLeft = 2,
      TopRight = 3,
      BottomLeft = 4,
      BottomRight = 5,
      Center = 6,
    }

    /// <summary>
    /// Gender values that can be specified for an <see cref="AdRequest"/>
    /// </summary>
    public enum Gender
    {
      /// <summary>
      /// Unknown is 0, so it is the default.
      /// </summary>
      Unknown = 0,
      Male = 1,
      Female = 2,
    }
}
