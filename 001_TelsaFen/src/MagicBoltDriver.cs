/*
 * Flies a projectile toward a target transform each frame, can lift a separate visual along a sine
 * arc above its path, and spawns a hit effect once on arrival. Setting target records the start
 * point, rebuilds the arc helper and passes the target and distance to EffectSettings. TimeToHit
 * needs the target set first; it turns a flight time into a speed and passes that to
 * EffectSettings or the mover, zeroing its own speed in the component and mover cases. On arrival
 * within 0.1 units the bolt is destroyed at once when autodestroyTime is 0, while a positive value
 * makes Start run a delayed destroy instead.
 */
using System.Collections;
using System.Collections.Generic;
using TelsaFen.MeldaVel.Client.Util;
using UnityEngine;

public class MagicBoltDriver : MonoBehaviour
{
    [SerializeField] private bool isTotem;
    /// <summary>
    /// When assigned, TimeToHit calls mover.Init and zeroes speed, so the driver itself stops
    /// moving the bolt.
    /// </summary>
    [SerializeField] private MagicalFX.FX_MoverRandom mover;
    
    public float autodestroyTime = 0;
    [SerializeField] private EffectSettings effectSettings;
    [SerializeField] private GameObject hitEffect;
	[SerializeField] private bool useZeroTransform;
	/// <summary>
	/// Applied after the step and arc update, this puts the bolt on the target every frame, so the
	/// arrival check passes on the first frame that has a target.
	/// </summary>
	[SerializeField] private bool forceTargetPosition;

	private float instanceTime;

    private Transform _target;
    private float angularSpeed = 0;

    [SerializeField] private bool traectory;
    [SerializeField] private GameObject traectoryObject;
    private GameObject traectoryDriver;
    /// <summary>
    /// Keeps HitEffect to one call while a bolt with a positive autodestroyTime sits on the target
    /// over several frames.
    /// </summary>
    private bool isHitDone = false;
	
    public bool UseZeroTransform {
		get {
			return this.useZeroTransform;
		}
	}

    public TargetType instanceTargetType;
    public Target instanceTarget;
    public TargetType destinationTargetType;
    public Target destinationTarget;

    public enum Target
    {
        Self,
        Villain,
    };

    public enum TargetType
    {
        Damage,
        Cast,
        Position,
        Ultimate
    };

    public Transform target
    {
        get
        {
            return _target;
        }
        set
        {
            _target = value;

            // startPosition is the zero point of the arc; Update measures travelled distance from
            // here.
            startPosition = transform.position;

            if (traectory)
            {
                // The driver sits outside the bolt, so the one of an earlier target goes here and
                // the last one in OnDestroy.
                if (null != traectoryDriver)
                {
                    Destroy(traectoryDriver);
                }
                traectoryDriver = new GameObject("TraectoryDriver");
                // The helper shares the bolt's parent, so the bolt's localPosition copied into it
                // in Update lands in the same space.
                traectoryDriver.transform.SetParent(transform.parent);
                traectoryDriver.transform.localEulerAngles = Vector3.zero;
                traectoryDriver.transform.position = traectoryObject.transform.position;
            }

            // Both blocks can run: one for an EffectSettings on this object, one for the
            // separately referenced effectSettings, which measures distance from its own
            // transform.
            if (GetComponent<EffectSettings>() != null)
            {
                GetComponent<EffectSettings>().Target = _target.gameObject;
                GetComponent<EffectSettings>().MoveDistance = Vector3.Distance(transform.position, _target.position);
                gameObject.SetActive(true);
            }

            if (effectSettings)
            {
                effectSettings.Target = _target.gameObject;
                effectSettings.MoveDistance = Vector3.Distance(effectSettings.transform.position, _target.position);
                gameObject.SetActive(true);
            }
        }
    }

    private float traectoryStep = 10;

    private Vector3 lastpos = Vector3.zero;
    private Vector3 startPosition = Vector3.zero;

    /// <summary>
    /// The value is seconds until impact, so 6 units in 0.5 s gives a speed of 12 per second; a
    /// zero time makes the float division infinite or NaN.
    /// </summary>
    public float TimeToHit
    {
        set
        {
            var length = value;
            var distance = Vector3.Distance(transform.position, _target.transform.position);
            speed = distance / length;
            traectoryStep = distance / length;

            if (GetComponent<EffectSettings>() != null)
            {
                GetComponent<EffectSettings>().MoveSpeed = speed;
                // With speed 0, Update's MoveTowards no longer moves the bolt itself.
                speed = 0;
            }
            else if (effectSettings)
            {
				distance = Vector3.Distance(effectSettings.transform.position, _target.transform.position);
                speed = distance / length;
                effectSettings.MoveSpeed = speed;
                effectSettings.MoveDistance = distance;
            }

            if (mover)
            {
                // Runs after either branch above and overrides speed to 0.
                mover.Init(length, _target);
                speed = 0f;
            }
        }
    }

	public bool IsTotem
	{
		get { return isTotem; }
	}

    public bool overrideScale = true;

    public float speed = 1; //how fast the bolt flies through space
    public void Init()
    {
    }



    private void Start()
    {
		instanceTime = Time.time;
		
        if (autodestroyTime > 0)
        {
            StartCoroutine(DestroyWithDelay());
        }
    }

    private void Update()
    {
        // Unity's equality also treats a destroyed target as null, so the bolt stops tracking it.
        if (target == null) return;
        var step = speed * Time.deltaTime;

        //position moves towards target
        transform.position = Vector3.MoveTowards(transform.position, target.position, step);

        if (traectory)
        {
            // height = sin(travelled/total × π). It is 0 at the start, 1 local unit halfway (3 of
            // 6 units gives sin(π/2) = 1) and 0 again at the target; total uses the target's
            // current position.
            var s = Vector3.Distance(startPosition, transform.position);
            var utotal = Vector3.Distance(startPosition, target.position);
            var height = Mathf.Sin(s/utotal * Mathf.PI);
            
            traectoryDriver.transform.localPosition = new Vector3(transform.localPosition.x, transform.localPosition.y + height, transform.localPosition.z);
            traectoryObject.transform.position = traectoryDriver.transform.position;

            // Vector3.zero stands for no previous position, so the first frame skips turning;
            // later frames face the visual along its motion.
            if (lastpos != Vector3.zero)
              traectoryObject.transform.forward = traectoryObject.transform.position - lastpos;
            lastpos = traectoryObject.transform.position;

        }

        if (forceTargetPosition)
		{
			transform.position = this.target.position;
		}
		
		if (Vector3.Distance(transform.position, target.position) < .1f)
        {
            if (!isHitDone)
            {
                isHitDone = true;
                HitEffect();
            }

            // With a positive autodestroyTime the bolt stays on the target until the coroutine
            // destroys it.
            if ( RichNumber.IsEqualsFloat(autodestroyTime, 0))
            {
                DestroyImmediate(this.gameObject);
            }
        }
}

    private void OnDestroy()
    {
        if (null != traectoryDriver)
        {
            Destroy(traectoryDriver);
        }
    }

    private IEnumerator DestroyWithDelay()
    {
        yield return new WaitForSeconds(autodestroyTime);
            DestroyImmediate(this.gameObject);
    }

    private void HitEffect()
    {
        if(hitEffect != null)
        {
            // Parenting to the bolt's parent rather than the bolt lets the effect outlive the
            // bolt's destruction.
            GameObject hitVFX = Instantiate(hitEffect, transform.position, Quaternion.identity);
            hitVFX.transform.SetParent(transform.parent);
            hitVFX.transform.localEulerAngles = Vector3.zero;
        }
    }
}
