/*
 * Destroys its own game object once the attached particle system is no longer alive. Without a
 * particle system, the object stays.
 */
using cubo;
using System;
using UnityEngine;
using UnityEngine.UI;
using Random = UnityEngine.Random;

public class Destroyer : MonoBehaviour
{
    ParticleSystem ps;

    void Start()
    {
        ps = GetComponent<ParticleSystem>();
    }

    void Update()
    {
        
        //if it isn't alive
        if (ps && !ps.IsAlive())
        {
            Destroy();
        }

    }

    public void Destroy()
    {
        Destroy(gameObject);
    }
}
