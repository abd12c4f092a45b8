/*
 * After each random delay between minSpawnTime and maxSpwnTime, spawns a random obstacle as a
 * child of this object at a random x within plus or minus spawnArea. A non-side obstacle gets a
 * constant force, made of random sideways drift plus downward speed raised by defaultSpeed, and a
 * random uniform scale. A side obstacle gets only a downward velocity of maxSpeed, and only when
 * it has a Rigidbody2D. Gravity is turned off on each spawned obstacle, and a gizmo marks the
 * spawn line.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class WorldManager : MonoBehaviour {
    /// <summary>
    /// Spawn settings for each prefab: the speed and drift ranges feed the force, and the scale
    /// range sets the uniform scale.
    /// </summary>
    [Serializable]
    public class Obstacle {
        public GameObject prefab;
        public float minSpeed;
        public float maxSpeed;
        public float minDrift;
        public float maxDrift;
        public bool isSide;
        public float minScale = 1;
        public float maxScale = 1;
    }
    public float minSpawnTime;
    public float maxSpwnTime = 5;
    public float defaultSpeed = 1;

    public float spawnArea = 100;

    public Obstacle[] obstacles;

    // Start is called before the first frame update
    IEnumerator Start() {
        while (Application.isPlaying) {
            yield return new WaitForSeconds(UnityEngine.Random.Range(minSpawnTime, maxSpwnTime));
            print("Spawning obstacle");
            var o = obstacles[UnityEngine.Random.Range(0, obstacles.Length)];
            var spawned = Instantiate(o.prefab);

            if (!o.isSide) {

                var forceGenerator = spawned.AddComponent<ConstantForce2D>();
                var drift = UnityEngine.Random.Range(o.minDrift, o.maxDrift);
                var randomSpeed = UnityEngine.Random.Range(o.maxSpeed, o.minSpeed);
                // A randomSpeed of 2 with defaultSpeed 1 gives a force of (drift, -3), which
                // pushes the obstacle steadily downward.
                var speed = randomSpeed + defaultSpeed;
                forceGenerator.force = new Vector2(drift, -speed);
                var scale = UnityEngine.Random.Range(o.minScale, o.maxScale);
                spawned.transform.localScale = new Vector3(scale, scale, scale);
            } else {

                var rb = spawned.GetComponent<Rigidbody2D>();
                if (rb) {
                    rb.velocity = new Vector2(0, -o.maxSpeed);
                }
            }
            spawned.transform.parent = transform;

            // The local y is 0, so every obstacle starts on the line drawn by the gizmo.
            spawned.transform.localPosition = new Vector3(UnityEngine.Random.Range(-spawnArea, spawnArea), 0);
            // Without gravity, the obstacle moves only under the force or velocity it was given
            // above.
            spawned.GetComponent<Rigidbody2D>().gravityScale = 0;
        }
    }

    private void OnDrawGizmos() {
        Gizmos.color = Color.red;
        Gizmos.DrawLine(transform.position + new Vector3(-spawnArea, 0), transform.position + new Vector3(spawnArea, 0));
    }

}
