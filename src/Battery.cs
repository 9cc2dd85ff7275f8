using UnityEngine;

/// <summary>
/// The cannon: MainPlay moves it with the finger and stops it when the finger lifts.
/// </summary>
public class Battery : MonoBehaviour
{
    [HideInInspector]
    public bool IsMoving;
    [HideInInspector]
    public bool IsMovingRight;

    public void move(Vector3 pos, bool right)
    {
        transform.localPosition = pos;
        IsMovingRight = right;
        IsMoving = true;
    }

    public void stopMove()
    {
        IsMoving = false;
    }
}
