/*
 * Hands out standing positions beside a cover object to units coming from either side. LateStart
 * runs 0.1 s after Start and can first sort CoverPointsToAssign into left and right sets by x
 * relative to the cover. It then allocates the taken flags and registers the cover in
 * GameModel.CrouchCoverList. GetCoverPoint claims the first free point on the requester's side.
 * Once the last point of either side is taken, it instead returns a random spot next to the cover.
 * Nothing in this class clears a flag, so each point is claimed at most once.
 */
using System.Collections.Generic;
using UnityEngine;

public class CrouchCover : MonoBehaviour
{
  
    public Transform[] CoverPointsToAssign;

    public Transform[] CoverPointsL;
    public Transform[] CoverPointsR;

    public bool[] CoverPointsTakenL;
    public bool[] CoverPointsTakenR;

    [SerializeField] private bool _assignLRPointsAtStart;

    // Start is called before the first frame update
    void Start()
    {
        Invoke("LateStart",0.1f);
    }

    public bool CoverPointsAvailable()
    {
        // Points are claimed in array order, so a set last flag means that side is full; both
        // sides need room for points to be used.
        return !CoverPointsTakenL[CoverPointsL.Length - 1] && !CoverPointsTakenR[CoverPointsR.Length - 1]; ;
    }

    public Vector3 GetCoverPoint(Transform supplicant, Transform opponent)
    {
        Transform selectedPoint = CoverPointsL[0];



        Vector3 defaultPos = selectedPoint.position;
        
        if (CoverPointsAvailable())
        {
            // A supplicant at lower x than the cover gets L points, which are those at or below
            // the cover's x when assigned at start: the supplicant's own side.
            if (transform.position.x > supplicant.position.x)
            {
                selectedPoint = CoverPointsL[0];
                for (int i = 0; i < CoverPointsL.Length; i++)
                {

                    if (CoverPointsTakenL[i] == false)
                    {
                        selectedPoint = CoverPointsL[i];
                        CoverPointsTakenL[i] = true;
                        break;
                    }
                }
            }
            else if (transform.position.x < supplicant.position.x)
            {
                selectedPoint = CoverPointsR[0];
                for (int i = 0; i < CoverPointsR.Length; i++)
                {
                    if (CoverPointsTakenR[i] == false)
                    {
                        selectedPoint = CoverPointsR[i];
                        CoverPointsTakenR[i] = true;
                        break;
                    }
                }
            }
            defaultPos = selectedPoint.position;
        }
        else
        {
            // When full, the spot is 2–3 units past the cover in x on the requester's side and 2–4
            // units higher in z. For example, Random.value 0.5 gives x −2.5 and z +3. Equal x
            // falls to the right-hand case here.
            if (transform.position.x > supplicant.position.x)
            {
                defaultPos = transform.position;
                defaultPos.x -= 2 + 1 * Random.value;
                defaultPos.z += 2 + 2 * Random.value;
            }
            else
            {
                defaultPos = transform.position;
                defaultPos.x += 2 + 1 * Random.value;
                defaultPos.z += 2 + 2 * Random.value;
            }
        }

        return defaultPos;
    }


    private void LateStart()
    {
        if (_assignLRPointsAtStart)
        {
           List<Transform> positionsOnLeft = new List<Transform>();
            List<Transform> positionsOnRight = new List<Transform>();
            for (int i = 0; i < CoverPointsToAssign.Length; i++)
            {
                // Points at exactly the cover's x count as left.
                if (CoverPointsToAssign[i].position.x > transform.position.x)
                {
                    positionsOnRight.Add(CoverPointsToAssign[i]);
                }
                else
                {
                    positionsOnLeft.Add(CoverPointsToAssign[i]);
                }
            }
            CoverPointsL = positionsOnLeft.ToArray() ;
            CoverPointsR = positionsOnRight.ToArray();

        }
        // Flags are sized to the final arrays and start false, so every point begins free.
        CoverPointsTakenL = new bool[CoverPointsL.Length];
        CoverPointsTakenR = new bool[CoverPointsR.Length];
        GameModel.CrouchCoverList.Add(this);
    }
}
