/*
 * Moves the object back and forth between two transforms by a fixed step each physics tick,
 * turning around when it reaches either end.
 */
using UnityEngine;

public class bridgeMove : MonoBehaviour
{

    // Start is called before the first frame update

    public Transform destination;
    public Transform origin;
    public float speed;
    /// <summary>
    /// True means heading back to origin. It starts false, so the first leg goes toward
    /// destination.
    /// </summary>
    private bool check = false;

    void Start()
    {
       
    }

    // Update is called once per frame
    void Update()
    {
     
    }
    void FixedUpdate()
    {
        if (transform.position == destination.position)
        {
            check = true;
        }
        if (transform.position == origin.position)
        {
            check = false;
        }

        if (check == true)
        {
            transform.position = Vector3.MoveTowards(transform.position, origin.position, speed);
        }
        else
        {
            transform.position = Vector3.MoveTowards(transform.position, destination.position, speed);
        }
    }
}
