/*
 * Animates a used-skill marker. StartBehaviour stops any running coroutine and glides the object's
 * local position toward a target. EnableCastEffect starts a cast countdown, which FixedUpdate
 * turns into a shrinking icon fill and a seconds label, hiding the object when time runs out. View
 * must be set before a cast runs, and CastIcon before Interrupt is called.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

namespace TelsaFen.MeldaVel.Client.Scenes.Arena
{
    public class UsedSkillBehaviour : MonoBehaviour
    {
        private bool isCast;

        private Image castIcon;
        private float castTime;

        private float usedTime;

        private UsedSkillView view;

        public Image CastIcon
        {
            set { castIcon = value; }
        }

        public UsedSkillView View
        {
            set { view = value; }
        }

        public void StartBehaviour(Vector3 position, float speed)
        {
            Release();
            // Unity cannot start a coroutine on an inactive GameObject, so the move is skipped
            // while the object is off.
            if (gameObject.activeSelf)
            {
                StartCoroutine(Behaviour(position, speed));
            }
        }

        public void Interrupt()
        {
            isCast = false;
            castIcon.fillAmount = 1.0f;
            gameObject.SetActive(false);
        }

        private IEnumerator Behaviour(Vector3 position, float speed)
        {
            // Each frame moves speed*deltaTime of the remaining distance, so the motion slows near
            // the target and ends within 0.001 of it.
            while (Vector3.Distance(transform.localPosition, position) > 0.001f)
            {
                transform.localPosition = Vector3.Lerp(transform.localPosition, position, speed*Time.deltaTime);
                yield return null;
            }
            yield return new WaitForSeconds(1);
        }

        public void EnableCastEffect(float casttime)
        {
            castTime = casttime;
            usedTime = Time.time;
            isCast = true;
        }

        private void FixedUpdate()
        {
            if (isCast)
            {
                // Fill is remaining time over total, so 1.5 s left of a 3 s cast gives 0.5. The
                // label rounds up any non-integer time: 2.3 s shows 3 and 0.4 s shows 1.
                var currTime = castTime - (Time.time - usedTime);
                var fill = 0.0f;
                if (currTime > 0.0f)
                {
                    fill = currTime/castTime;
                    view.CastTimeValue = ((int) (currTime + 1)).ToString();
                }
                else
                {
                    isCast = false;
                    usedTime = 0;
                    Release();
                    gameObject.SetActive(false);
                }
                if (castIcon != null)
                {
                    castIcon.fillAmount = fill;
                }
            }
        }

        public void Release()
        {
            StopAllCoroutines();
        }
    }
}
