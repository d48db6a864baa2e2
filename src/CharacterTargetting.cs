using UnityEngine;
using System.Collections.Generic;
using System;

/// <summary>
/// Keeps this fighter's opponents sorted nearest first: enemies for the player, players for an
/// enemy.
/// </summary>
public class CharacterTargetting : MonoBehaviour {

	public List<Transform> targets;
	private Transform thisTransform;
	private bool isPlayer;
	
	void Start () {
		if(gameObject.tag == "Player") { isPlayer = true; } else { isPlayer = false; }
		thisTransform = transform;	//reference this transform, as accessing it constantly is slow
		targets = new List<Transform>();	//create list to hold target transforms
		AddAllEnemies();	//add all enemies currently in the scene
	}

	void Update () {
		// Destroyed targets compare equal to null. One is removed per frame, and sorting is
		// skipped on that frame.
		if (targets.Contains(null)) {
			targets.Remove(null);
		} 
		else
			if(!GetComponent<CharacterActions>().dead && !GetComponent<CharacterActions>().blocking) {
				SortTargetsByDistance();
			}
	}
	
	void AddAllEnemies () {
		GameObject[] GameObjectsInScene; //create an array to hold all current enemies
		
		if(isPlayer)
			GameObjectsInScene  = GameObject.FindGameObjectsWithTag("Enemy");
		else {
			GameObjectsInScene  = GameObject.FindGameObjectsWithTag("Player");
			// An enemy also registers itself with every player, so enemies spawned later still
			// reach the player's list.
			foreach(GameObject GObject in GameObjectsInScene) {
				GObject.GetComponent<CharacterTargetting>().AddTarget(transform); }
		}

		if (GameObjectsInScene != null) { //if there are any enemies in the scene...
			foreach (GameObject enemy in GameObjectsInScene) //...loop through the array...
				AddTarget( enemy.transform); //...and add them to the list
		}
	}

	public void AddTarget(Transform enemy) {
		if(!targets.Contains(enemy))
			targets.Add(enemy); //add a new enemy to the end of the list
	}

	public void RemoveTarget(Transform enemy) {
		targets.Remove(enemy); //remove an enemy from the list
	}

	public void SortTargetsByDistance () {
		targets.Sort(delegate(Transform t1, Transform t2) {	//sorts the list targets by distance from the player
			// Distances are recomputed for each comparison, and List.Sort does not keep
			// equal-distance targets in order.
			return Vector3.Distance(t1.position, thisTransform.position).CompareTo(Vector3.Distance(t2.position, thisTransform.position));
		});//this is an anonymous Comparison delegate passed to the generic Sort method
	}
}
