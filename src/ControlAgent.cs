/*
 * Moves a NavMesh agent around a loop of three waypoints, retargeting it at speed 10 on each
 * tagged trigger. Each frame it stops or resumes per the Busted flag and slows to 6 near the
 * player.
 */
using UnityEngine;

public class ControlAgent : MonoBehaviour {

	NavMeshAgent agent;
	public Transform destination;
	public Transform destination2;
	public Transform startingPoint;
	public Busted busted;


	void Awake(){
		// Cached in Awake so Start can set the first destination.
		agent = gameObject.GetComponent<NavMeshAgent>();
	}


	void Start(){
		agent.destination = destination.position;
	}


	void Update(){
		if(busted.stopAgent == true){
			agent.Stop();
		}else{
			agent.Resume();
		}

		// Speed stays 6 after the player leaves; only the next waypoint trigger restores 10.
		Collider[] hitColliders = Physics.OverlapSphere(transform.position, 4f);
		foreach(Collider h in hitColliders){
			if(h.tag.Equals("Player")){
				agent.speed = 6f;
			}
		}
			
	}


	void OnTriggerEnter(Collider other){

		if(other.tag.Equals("Destination")){
			agent.destination = destination2.position;
			agent.speed = 10f;
		}else if(other.tag.Equals("Destination2")){
			agent.destination = startingPoint.position;
			agent.speed = 10f;
		}else if(other.tag.Equals("StartingPoint")){
			agent.destination = destination.position;
			agent.speed = 10f;
		}


	}


}
