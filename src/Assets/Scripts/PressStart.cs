/*
 * Clicking this object's collider asks LevelChanger to fade to level 1.
 */
using UnityEngine;

public class PressStart : MonoBehaviour
{
    void OnMouseDown()
    {
        LevelChanger.current.FadeToLevel(1);
    }
}
