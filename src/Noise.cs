/*
 * Smooth value in about -1 to 1, sampled from Perlin noise along a diagonal drifting from a random
 * seed.
 */
using UnityEngine;

class Noise
{
    Vector2 seed;
    float speed;
    public Noise(float speed)
    {
        seed = new Vector2(Random.value, Random.value);
        this.speed = speed;
    }

    public float Update()
    {
        seed += Vector2.one * speed * Time.deltaTime;
        return Mathf.PerlinNoise(seed.x, seed.y) * 2 - 1;
    }
}
