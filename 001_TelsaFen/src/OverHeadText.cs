/*
 * Spawns several copies of a text template under a canvas, one every 0.1 to 0.4 seconds, each
 * destroyed after 1.5 seconds and optionally shifted sideways at random. After the last copy it
 * destroys its own object 1.5 seconds later.
 */
using System.Collections;
using TelsaFen.MeldaVel.Client.Util;
using UnityEngine;
using UnityEngine.UI;
using Random = UnityEngine.Random;

public class OverHeadText : MonoBehaviour
{
    [SerializeField] public Text textField;
    [SerializeField] public Transform canvasTransform;

    /// <summary>
    /// The template textField gets the text and color before copying, so every copy inherits them.
    /// </summary>
    public void PrintTextOverHead(string text, Color color, int fieldsCount = 3, float randomPosition = 0)
    {
        textField.text = text;
        textField.color = color;
        StartCoroutine(InstantiateTextFields(fieldsCount, randomPosition));
    }

    private IEnumerator InstantiateTextFields(int fieldsCount, float randomPosition = 0)
    {
        var count = fieldsCount;

        while (count > 0)
        {
            var field = Instantiate(textField.transform.gameObject);
            field.SetActive(true);
            field.transform.SetParent(canvasTransform);
            field.transform.localPosition = Vector3.zero;

            if (!RichNumber.IsEqualsFloat(randomPosition, 0))
            {
                // The clamp limits the sideways offset to at most one local unit either side; for
                // example, 2.5 becomes 1.
                randomPosition = Mathf.Clamp01(randomPosition);
                var randomX = Random.Range(-randomPosition, randomPosition);
                field.transform.localPosition = new Vector3(randomX, 0, 0);
            }

            Destroy(field, 1.5f);
            count--;

            yield return new WaitForSeconds(Random.Range(0.1f, 0.4f));
        }

        Destroy(gameObject, 1.5f);
        yield return null;
    }
}
