/*
 * Sends this object's NavMeshAgent to the point under the mouse on each left click.
 */
using UnityEngine;
using UnityEngine.AI;

public class MoveToClickPoint : MonoBehaviour
{
	private NavMeshAgent agent;

	void Start()
	{
		agent = GetComponent<NavMeshAgent>();
	}
	
	// Update is called once per frame
	void Update()
	{
		if (Input.GetMouseButtonDown(0))
		{
			// The ray reaches only 100 units, so a click that hits no collider in range keeps the
			// old destination.
			if (Physics.Raycast(Camera.main.ScreenPointToRay(Input.mousePosition), out var hit, 100))
			{
				agent.destination = hit.point;
			}
		}
	}
}
