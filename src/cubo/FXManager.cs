/*
 * Keeps one shared effect spawner that lasts across scene loads. The first instance is stored in
 * the static instance field. Callers pick a prefab by its index in FX and spawn it at a world
 * position. They can add either a rotation or a particle start color, and every spawned object is
 * renamed "fx".
 */
using UnityEngine;

namespace cubo
{
    public class FXManager : MonoBehaviour
    {
        /// <summary>
        /// Effect prefabs are chosen by array position, so callers such as GameManager depend on
        /// this order.
        /// </summary>
        public GameObject[] FX;

        public static FXManager instance = null;

        void Awake()
        {
            
            if (instance == null)
                instance = this;

            else if (instance != this)
                Destroy(gameObject);

            DontDestroyOnLoad(gameObject);
        }

        public void AddFX(int index, Vector3 location, Color color)
        {
            GameObject effect = Instantiate(FX[index], location, Quaternion.identity) as GameObject;
            effect.name = "fx";
            // The color is set only when the spawned root object has a ParticleSystem. Children
            // are not searched, so otherwise the color argument has no effect.
            if (effect.GetComponent<ParticleSystem>())
            {
                var main = effect.GetComponent<ParticleSystem>().main;
                main.startColor = color;
            }
        }

        public void AddFX(int index, Vector3 location)
        {
            GameObject effect = Instantiate(FX[index], location, Quaternion.identity) as GameObject;
            effect.name = "fx";
        }
        public void AddFX(int index, Vector3 location, Quaternion angle)
        {
            GameObject effect = Instantiate(FX[index], location, angle) as GameObject;
            effect.name = "fx";
        }
    }
}
