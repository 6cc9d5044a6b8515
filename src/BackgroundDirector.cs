/*
 * Scrolls three layers of scenery leftward, each at its own speed: clouds slowest, hills next,
 * trees fastest. Start creates every object once from a Resources prefab and parents it to this
 * object. Update then moves each one a fixed distance every frame. Objects that pass the left edge
 * are reused on the right instead of being destroyed. Clouds and trees get a random new placement
 * from the respawn helpers, while hills are laid out in a row and wrapped to the last slot of that
 * row.
 */
using UnityEngine;
using System.Collections.Generic;

public class BackgroundDirector : MonoBehaviour
{
	// members
	private const float LEFT_BOUND = -20f;
	/// <summary>
	/// Recycled clouds and trees restart from this x plus a random offset.
	/// </summary>
	private const float RIGHT_BOUND = 90f;

	private const int NUM_CLOUDS = 9;
	/// <summary>
	/// Speeds are distances per frame, not per second, because Update subtracts them without
	/// Time.deltaTime.
	/// </summary>
	private const float CLOUD_SPEED = 0.3f;

	private const int NUM_HILLS = 6;
	/// <summary>
	/// Hills start HILL_WIDTH apart, so six hills cover 6 * 28 = 168 units from LEFT_BOUND.
	/// </summary>
	private const float HILL_WIDTH = 28f;
	private const float HILL_SPEED = 0.6f;

	private const int NUM_TREES = 8;
	private const float TREE_SPEED = 0.9f;

	private List<Transform> _allClouds, _allHills, _allTrees;

	// initialization
	void Start()
	{
		_allClouds = new List<Transform>();
		GameObject cloudPrefab = (GameObject) Resources.Load("Entities/Cloud");

		for (int i = 0; i < NUM_CLOUDS; i ++)
		{
			GameObject cloud = Instantiate(cloudPrefab) as GameObject;
			cloud.transform.parent = this.transform;
			// Seeds clouds at 0, 10, ... 80, each plus up to 10 at random, so they start spread
			// out.
			respawnCloud(cloud.transform, i * 10f);

			_allClouds.Add(cloud.transform);
		}

		_allHills = new List<Transform>();
		GameObject hillsPrefab = (GameObject) Resources.Load("Entities/Hills");
		for (int i = 0; i < NUM_HILLS; i ++)
		{
			GameObject hill = Instantiate(hillsPrefab) as GameObject;
			// Hill i starts at -20 + 28i, giving x = -20, 8, 36, 64, 92, 120.
			hill.transform.position = new Vector3(LEFT_BOUND + i * HILL_WIDTH, -3f, ZDepths.HILLS);
			hill.transform.parent = this.transform;

			_allHills.Add(hill.transform);
		}

		_allTrees = new List<Transform>();
		GameObject treePrefab1 = (GameObject) Resources.Load("Entities/Tree1");
		GameObject treePrefab2 = (GameObject) Resources.Load("Entities/Tree2");
		for (int i = 0; i < NUM_TREES; i ++)
		{
			// Either tree prefab is picked with even odds.
			GameObject tree = Random.Range(0f, 1f) < 0.5f ? Instantiate(treePrefab1) as GameObject : Instantiate(treePrefab2) as GameObject;
			tree.transform.parent = this.transform;
			// Trees are seeded 15 apart, each plus a random 0 to 60.
			respawnTree(tree.transform, i * 15f);

			_allTrees.Add(tree.transform);
		}
	}

	// Update is called once per frame
	void Update()
	{
		for (int i = 0; i < NUM_CLOUDS; i ++)
		{
			_allClouds[i].position = new Vector3(_allClouds[i].position.x - CLOUD_SPEED, _allClouds[i].position.y, ZDepths.CLOUDS);
			if (_allClouds[i].position.x <= LEFT_BOUND)
			{
				respawnCloud(_allClouds[i], RIGHT_BOUND);
			}
		}

		for (int i = 0; i < NUM_HILLS; i ++)
		{
			_allHills[i].position = new Vector3(_allHills[i].position.x - HILL_SPEED, _allHills[i].position.y, ZDepths.HILLS);

			// A hill wraps only once it is a full HILL_WIDTH past LEFT_BOUND, that is at x <= -48.
			if (_allHills[i].position.x <= (LEFT_BOUND - HILL_WIDTH))
			{
				// Snaps to the last slot of the row: -20 + 5 * 28 = 120.
				_allHills[i].position = new Vector3(LEFT_BOUND + (NUM_HILLS - 1) * HILL_WIDTH, _allHills[i].position.y, ZDepths.HILLS);
			}
		}

		for (int i = 0; i < NUM_TREES; i ++)
		{
			_allTrees[i].transform.position = new Vector3(_allTrees[i].transform.position.x - TREE_SPEED, _allTrees[i].transform.position.y, ZDepths.TREES);
			if (_allTrees[i].transform.position.x <= LEFT_BOUND)
			{
				respawnTree(_allTrees[i], RIGHT_BOUND);
			}
		}
	}

	private void respawnCloud(Transform cloud, float xPos)
	{
		// x lands 0 to 10 right of xPos, and height is random from 2.5 to 9.
		cloud.position = new Vector3(xPos + Random.Range(0f, 10f), Random.Range(2.5f, 9f), ZDepths.CLOUDS);
		// Uniform scale from 1 to 2.5 on x and y; z stays 1.
		float scale = Random.Range(1f, 2.5f);
		cloud.localScale = new Vector3 (scale, scale, 1f);
	}

	private void respawnTree(Transform tree, float xPos)
	{
		// Only x is changed; y keeps the prefab's height.
		tree.transform.position = new Vector3(xPos + Random.Range(0f, 60f), tree.transform.position.y, ZDepths.TREES);
	}
}
