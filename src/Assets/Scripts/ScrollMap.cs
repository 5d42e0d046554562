/*
 * Lets the user drag a canvas with the mouse. The press records the pointer and canvas positions.
 * Each drag frame then turns the pointer's offset into a target in world space, clamps it to fixed
 * bounds and steps the canvas smoothly towards it.
 */
using UnityEngine;

public class ScrollMap : MonoBehaviour
{
    public GameObject canvas;
    Vector3 mouse;
    private Vector3 obj;
    private float distance = 10;
    private Vector2 rightTargetPosition;
    private Vector2 leftTargetPosition;
    private Vector2 bottomTargetPosition;
    private Vector2 topTargetPosition;
    private Vector2 currentTargetPosition;
    private Vector3 tweenPosition = Vector3.zero;
    private Vector4 tweenRotation = Vector4.zero;

    public void Start()
    {
        rightTargetPosition = new Vector2(2.95f, 0.62f);
        leftTargetPosition = new Vector2(-2.02f, 0.62f);
        bottomTargetPosition = new Vector2(0.00f, -0.29f);
        topTargetPosition = new Vector2(0.00f, 0.41f);


    }
    public void OnMouseDown()
    {  
        mouse = Input.mousePosition;
        obj = canvas.transform.position; 
    } 
    void OnMouseDrag()
    {  
        Vector3 tempPos = new Vector3 (Input.mousePosition.x, Input.mousePosition.y, distance);
            currentTargetPosition = obj + Camera.main.ScreenToWorldPoint(tempPos) -
            Camera.main.ScreenToWorldPoint(mouse);

            // Clamping applies only beyond ±0.15 and only on the outer edge. For example, x = 4
            // becomes 2.95 and x = -3 becomes -2.02, while 1.0 passes unchanged.
            if (currentTargetPosition.x > 0.15f) {
                currentTargetPosition.x = Mathf.Min(currentTargetPosition.x, rightTargetPosition.x);
            } else if (currentTargetPosition.x < -0.15f) {
                currentTargetPosition.x = Mathf.Max(currentTargetPosition.x, leftTargetPosition.x);
            }


            // Same rule vertically: y above 0.41 becomes 0.41 and y below -0.29 becomes -0.29.
            if (currentTargetPosition.y > 0.15f) {
                currentTargetPosition.y = Mathf.Min(currentTargetPosition.y, topTargetPosition.y);
            } else if (currentTargetPosition.y < -0.15f) {
                currentTargetPosition.y = Mathf.Max(currentTargetPosition.y, bottomTargetPosition.y);
            }

            // A target inside the ±0.15 square around the origin leaves the canvas where it is.
            if (Mathf.Abs(currentTargetPosition.x) > 0.15f || Mathf.Abs(currentTargetPosition.y) > 0.15f)
            {

                // Step uses tweenPosition as velocity state that persists between calls, so the
                // canvas eases towards the target over successive drag frames. The target is a
                // Vector2, so z is stepped towards 0.
                canvas.transform.position = Klak.Math.DTween.Step(
                    canvas.transform.position,
                    currentTargetPosition,
                    ref tweenPosition,
                    18.0f
                );
            }
    } 
}
