/*
 * Drives a NavMeshAgent that patrols between pointToGo and pointToReturn and chases the player
 * whenever it is closer than followRange. Start sends the agent to pointToGo, and Move, called
 * each Update, picks the destination again every frame. currDes remembers the current patrol leg
 * so that leaving a chase resumes that leg.
 */
using UnityEngine;
using UnityEngine.AI;

public class Enemy : MonoBehaviour
{
    [SerializeField]
    protected float speed;
    [SerializeField]
    private Transform pointToGo;
    [SerializeField]
    private Transform pointToReturn;

    [SerializeField]
    protected Transform player;

    [SerializeField]
    private float followRange;

    protected NavMeshAgent agent;
    protected Vector3 currDes;

    protected bool isReturning;
    // Start is called before the first frame update
    protected virtual void Start()
    {
        agent = GetComponent<NavMeshAgent>();
        agent.speed = speed;
        agent.SetDestination(pointToGo.position);
        currDes = pointToGo.position;
    }

    // Update is called once per frame
    protected virtual void Update()
    {
        Move();
    }

    private void Move()
    {
        if (Vector3.Distance(transform.position, player.position) < followRange)
        {
            agent.SetDestination(player.position);
        }
        else
        {
            isReturning = true;
            if (isReturning)
            {
                agent.SetDestination(currDes);
            }

            // Within one unit of either endpoint the patrol leg flips; e.g. arriving at pointToGo
            // sets currDes to pointToReturn.
            if (Vector3.Distance(transform.position, pointToGo.position) < 1)

            {
                currDes = pointToReturn.position;
                agent.SetDestination(pointToReturn.position);
                isReturning = false;
            }
            else if (Vector3.Distance(transform.position, pointToReturn.position) < 1)
            {
                currDes = pointToGo.position;
                agent.SetDestination(pointToGo.position);
                isReturning = false;
            }
        }
    }
}
