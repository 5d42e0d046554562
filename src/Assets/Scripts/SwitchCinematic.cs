/*
 * Clicking this object's collider asks LevelChanger to fade to level 2.
 */
using UnityEngine;


public class SwitchCinematic : MonoBehaviour
{
    void OnMouseDown()
    {
        LevelChanger.current.FadeToLevel(2);
    }
}
