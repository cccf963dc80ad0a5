/// <summary>
/// Lists all six orderings of the three axes x, y and z.
/// </summary>
public enum Axises
{
    xyz,
    xzy,
    zxy,
    zyx,
    yzx,
    yxz
}
