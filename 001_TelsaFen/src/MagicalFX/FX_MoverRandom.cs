using UnityEngine;
using System.Collections;
using Random = UnityEngine.Random;

namespace MagicalFX
{
	public class FX_MoverRandom : MonoBehaviour
	{
		public Transform target;  
		public float Speed = 1.0f;
		public Vector3 Noise = Vector3.zero; // Random offset range per axis applied every physics step

		[SerializeField]
		GameObject hitEffect;

		void Start ()
		{
			//If you do not assign target - projectile will go forward

		}

		public void Init(float time, Transform mtarget)
		{

			Debug.Log("Init: time=" + time);
			
			//Get distance to enemy
			float dist = Vector3.Distance (this.transform.position, mtarget.position);

			//Set speed
			Speed = dist / time;
			target = mtarget;

			if (hitEffect) {
				StartCoroutine (HitEffect (time)); //wait flight time then fx on hitPos
			}

		}

		IEnumerator HitEffect (float time) {

			yield return new WaitForSeconds (time);

			//fx on position at hit moment
			Quaternion rotate = transform.rotation;
			GameObject fx = Instantiate (hitEffect, transform.position, rotate);
			Destroy (fx, 5f); //destroy fx after 5 sec

		}

		void FixedUpdate ()
		{
			if(target != null)
			{
				//Calculate move vector                  
				float moveDistance = Speed * Time.deltaTime;
				// MoveTowards stops at the target, so it never overshoots.
				transform.position = Vector3.MoveTowards(transform.position, target.position, moveDistance);
			}
			else
			{
				//no target: keep moving forward
				transform.position += transform.forward * Speed * Time.fixedDeltaTime;
			}

			transform.position += new Vector3 (Random.Range (-Noise.x, Noise.x), Random.Range (-Noise.y, Noise.y), Random.Range (-Noise.z, Noise.z)) * Time.fixedDeltaTime;

		}
	}
}
