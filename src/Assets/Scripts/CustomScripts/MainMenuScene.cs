/*
 * Clears GameManager.isRacing whenever this menu object is enabled.
 */
using UnityEngine;
public class MainMenuScene : MonoBehaviour
{
    private void OnEnable()
    {
        GameManager.Instance.isRacing = false;

    }

}
