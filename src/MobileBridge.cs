/*
 * Moves the third child between the positions of the first two children at 2 units per second. In
 * Loop mode it goes back and forth with a half-second pause at each end. Otherwise, while
 * brickMove is set, it makes one trip to the end, or to the start when returnLoop is set, then
 * clears brickMove.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class MobileBridge : MonoBehaviour
{
    public Transform posBegin;
    public Transform posEnd;
    private float Speed = 2f;
    public bool Loop = true;
    public Transform mobilebridge;
    int move;
    public bool returnLoop;
    public bool brickMove;

    void Start()
    {

        posBegin = gameObject.transform.GetChild(0).transform;
        posEnd = gameObject.transform.GetChild(1).transform;
        if (gameObject.transform.childCount >= 3)
        {
            mobilebridge = gameObject.transform.GetChild(2).transform;
        } else
        {
            // Without a third child there is nothing to move, so the whole object is switched off.
            // The first two children must still exist.
            gameObject.SetActive(false);
        }
    }
    void Update()
    {
        if (Loop)
        {
            if (move == 0)
            {
                MovetoPositionBegin();
            }
            else if (move == 1)
                MovetoPositionEnd();

        }
        else if (brickMove)
        {
            if (!returnLoop)
                MovetoPositionEnd();
            else
            {
                MovetoPositionBegin();
            }
        }
    }
    public void ChangeDirection()
    {
        if (Loop)
        {
            // move is 0 while heading to the start, 1 while heading to the end and 2 while paused.
            // 1 - move turns 0 into 1, 1 into 0 and 2 into 1.
            move = Mathf.Abs(1 - move);
        }
    }
    void MovetoPositionBegin()
    {
        if (mobilebridge.position == posBegin.position)
        {
            StartCoroutine(DelayMove(1));
            brickMove = false;
            // A value of 2 halts Loop motion until DelayMove sets the next direction.
            move = 2;
        }
        else
            mobilebridge.position = Vector3.MoveTowards(mobilebridge.position, posBegin.position, Time.deltaTime * Speed);
    }
    void MovetoPositionEnd()
    {
        if (mobilebridge.position == posEnd.position)
        {
            StartCoroutine(DelayMove(0));

            brickMove = false;
            move = 2;
        }
        else
            mobilebridge.position = Vector3.MoveTowards(mobilebridge.position, posEnd.position, Time.deltaTime * Speed);
    }
    IEnumerator DelayMove(int move)
    {
        yield return new WaitForSeconds(0.5f);
        this.move = move;
    }

}
