/*
 * Shows a single digit as a sprite: showWithNumberAndPosition stores the number, places the
 * object, raises its sorting order and picks the sprite for that digit, then plays an elastic
 * scale-up to full size.
 */
using UnityEngine;

/*
 * Handles the number touchable in the Counter mechanic.
 * */

public class PrefabNumeroArrastreContarScript : MonoBehaviour
{
    public int numero;

    int kSortingOrder = 9;

    float timeToShow = 0.3f;

    /// <summary>
    /// Sprite ids in the object's tk2dSprite collection for the digits 0 to 9, one constant per
    /// digit.
    /// </summary>
    const int k0SpriteId = 40;
	const int k1SpriteId = 30;
	const int k2SpriteId = 47;
	const int k3SpriteId = 26;
	const int k4SpriteId = 46;
	const int k5SpriteId = 36;
	const int k6SpriteId = 35;
	const int k7SpriteId = 32;
	const int k8SpriteId = 27;
	const int k9SpriteId = 22;

    public void showWithNumberAndPosition(int number, Vector3 position)
    {
        numero = number;
        gameObject.transform.localPosition = position;
        gameObject.GetComponent<tk2dSprite>().SortingOrder = kSortingOrder;

        // Numbers outside 0 to 9 match no case, so the sprite stays as it was while numero still
        // takes the new value.
        switch(number)
        {
            case 0:
                gameObject.GetComponent<tk2dSprite>().SetSprite(k0SpriteId);
                break;

            case 1:
                gameObject.GetComponent<tk2dSprite>().SetSprite(k1SpriteId);
                break;

            case 2:
                gameObject.GetComponent<tk2dSprite>().SetSprite(k2SpriteId);
                break;

            case 3:
                gameObject.GetComponent<tk2dSprite>().SetSprite(k3SpriteId);
                break;

            case 4:
                gameObject.GetComponent<tk2dSprite>().SetSprite(k4SpriteId);
                break;

            case 5:
                gameObject.GetComponent<tk2dSprite>().SetSprite(k5SpriteId);
                break;

            case 6:
                gameObject.GetComponent<tk2dSprite>().SetSprite(k6SpriteId);
                break;

            case 7:
                gameObject.GetComponent<tk2dSprite>().SetSprite(k7SpriteId);
                break;

            case 8:
                gameObject.GetComponent<tk2dSprite>().SetSprite(k8SpriteId);
                break;

            case 9:
                gameObject.GetComponent<tk2dSprite>().SetSprite(k9SpriteId);
                break;
        }

        // Scales from the object's current scale to 1 on every axis over timeToShow, 0.3 seconds,
        // with an elastic overshoot.
        iTween.ScaleTo(gameObject, iTween.Hash("x", 1f, "y", 1f, "z", 1f, "time", timeToShow, "easeType", iTween.EaseType.easeOutElastic));
    }
}
