using UnityEngine;

namespace cubo
{
    public class FXManager : MonoBehaviour
    {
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
            GameObject lightbattle = Instantiate(FX[index], location, Quaternion.identity) as GameObject;
            lightbattle.name = "fx";
            if (lightbattle.GetComponent<ParticleSystem>())
            {
                var main = lightbattle.GetComponent<ParticleSystem>().main;
                main.startColor = color;
            }
        }

        public void AddFX(int index, Vector3 location)
        {
            GameObject lightbattle = Instantiate(FX[index], location, Quaternion.identity) as GameObject;
            lightbattle.name = "fx";
        }
        public void AddFX(int index, Vector3 location, Quaternion angle)
        {
            GameObject lightbattle = Instantiate(FX[index], location, angle) as GameObject;
            lightbattle.name = "fx";
        }
    }
}
