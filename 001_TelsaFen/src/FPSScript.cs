using UnityEngine;

public class FPSScript : MonoBehaviour {
    //持续显示指定次数，平均用的时间，即FPS。  
	private float timeA;//每秒刷新  
    private int fps; //临时FPS  
    public int FPS; //显示用的FPS  
    
    public static FPSScript Instance;

    /// <summary>
    /// Keeps the first instance; any later copy destroys its whole GameObject.
    /// </summary>
    private void Awake()
    {
        if (Instance != null)
        {
            Destroy(gameObject);
        }
        else
        {
            Instance = this;
        }
            
    }

    void Start()
    {  
        //一些数据的初始化  
        timeA = Time.realtimeSinceStartup;
        // Keeps this instance alive across scene loads.
        DontDestroyOnLoad(this);
    }

    /// <summary>
    /// Counts frames until more than a second has passed. The +1 includes the frame that closes the
    /// window, e.g. 59 counted frames shows 60. The clock is the time since start-up, which a scene
    /// load does not reset.
    /// </summary>
    void Update()
    {
        //1秒钟刷新  
       if (Time.realtimeSinceStartup - timeA <= 1)
       {
           fps++;  
        }
        else  
        {  
            //显示用的FPS  
            FPS = fps + 1;  
            //重置下一秒的数据  
            timeA = Time.realtimeSinceStartup;  
             //1秒钟的计算  
            fps = 0;  
        }  
    }
    void OnGUI()
    {  
        //屏幕上输出FPS  
        GUI.Label(new Rect(50, 5, 50, 30), "fps: " + FPS.ToString());  
    }
}
