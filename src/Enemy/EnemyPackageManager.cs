/*
 * Spawns a group of enemies when the player comes near and removes them when the player leaves,
 * remembering which ones were killed. The first two children are patrol bounds and the rest are
 * spawn markers; Start gives each marker a random ID. FixedUpdate spawns one enemy per live
 * marker, tags it with that ID and parents it here, so spawned enemies come after the markers in
 * the child list. OnEnemyDead marks an ID as dead so that marker stays empty on later spawns.
 */
using System;
using UnityEngine;

namespace Enemy
{
	public class EnemyPackageManager : MonoBehaviour
	{
		public float activeDistance = 6;
		public GameObject[] enemy;

		GameObject player;
		private GameObject[] enemyPos;
		private bool onScene;
		private string[] enemysID;

		private const string Alphabet = "abcdefghijklmnopqrstuvwyxzABCDEFGHIJKLMNOPQRSTUVWXYZ0123456789";

		private void OnDisable()
		{
			RemoveAllEnemy();
			onScene = false;
		}

		void Start()
		{
			// Needs at least two children; the marker count is childCount minus the two bounds.
			enemyPos = new GameObject[transform.childCount - 2];
			enemysID = new String[transform.childCount - 2];
			for (int i = 2; i < transform.childCount; i++)
			{
				enemysID[i - 2] = GenerateString(10);
				enemyPos[i - 2] = transform.GetChild(i).gameObject;
			}
		}

		public string GenerateString(int size)
		{
			char[] chars = new char[size];
			for (int index = 0; index < size; index++)
			{
				chars[index] = Alphabet[UnityEngine.Random.Range(0, Alphabet.Length)];
			}
			return new string(chars);
		}

		void FixedUpdate()
		{
			if (player == null)
			{
				RemoveAllEnemy();
				onScene = false;
				player = GameObject.FindGameObjectWithTag("Player");
				return;
			}

			float distance = Vector2.Distance(player.transform.position, transform.position);

			// Spawning needs a distance under activeDistance, and removal a distance over
			// activeDistance + 1. With 6, a group spawns at 5.9 and is removed only past 7, so a
			// player hovering at the edge does not cause repeated spawns.
			if (onScene == false && distance < activeDistance)
			{
				onScene = true;
				for (int i = 0; i < enemyPos.Length; i++)
				{
					var pos = enemyPos[i];
					// A marker whose enemy was killed stays empty.
					if (enemysID[i] == "dead")
						continue;

					// Marker names pick the prefab. enemy needs at least five entries, and unknown
					// names get enemy[0].
					GameObject en = Instantiate(
										pos.name == "Gorgi Sword" ? enemy[1] :
										pos.name == "Gorgi" ? enemy[0] :
										pos.name == "Gorgi Bow" ? enemy[2] :
										pos.name == "Gorgi Halmet" ? enemy[3] :
										pos.name == "Gorgi Swishert" ? enemy[4] : enemy[0]
										, pos.transform.position, pos.transform.rotation);

					EnemyMoving enemyMoving = en.GetComponentInChildren<EnemyMoving>();

					EnemyIdentify eid = en.AddComponent<EnemyIdentify>();
					eid.id = enemysID[i];

					if (enemyMoving != null)
					{
						enemyMoving.pointA = transform.GetChild(0).position;
						enemyMoving.pointB = transform.GetChild(1).position;
					}
							

					en.transform.SetParent(transform, true);
				}
			}
			else if (onScene && distance > activeDistance+1)
			{
				RemoveAllEnemy();
				onScene = false;
			}
		}

		private void RemoveAllEnemy()
		{
			// Starts after the bounds and markers so that only spawned enemies are destroyed.
			for (int i = enemyPos.Length+2; i < transform.childCount; i++)
			{
				Destroy(transform.GetChild(i).gameObject);
			}
		}

		public void OnEnemyDead(string id)
		{
			for (int i = 0; i < enemysID.Length; i++)
			{
				if (enemysID[i] == id)
				    enemysID[i] = "dead";
			}
		}
	}

}
