/*
 * Runs the game's flow as a singleton that lasts across scene loads. On Awake it picks the control
 * scheme and loads the standard levels and saved progress. Starting a level or test mode loads a
 * scene, waits a second, builds the grid through GridManager and spawns the player at the
 * startplayer marker. The player collects colors, and six distinct ones complete the level.
 * Falling or exploding costs a life and either respawns the player or opens the losing panel.
 * Progress and levels are stored with BinaryFormatter under Application.persistentDataPath.
 */
using UnityEngine;
using System.Collections;
using System.IO;
using UnityEngine.SceneManagement;
using System.Linq;
using System.Runtime.Serialization.Formatters.Binary;
using System.Collections.Generic;
using System;

namespace cubo
{
    /// <summary>
    /// Input scheme. Awake switches it to Remote on Android, and any other platform keeps the Keys
    /// default.
    /// </summary>
    public enum controltype
    {
        Keys,
        Mouse,
        Touch,
        Remote,
    }
    public class GameManager : MonoBehaviour
    {
        /// <summary>
        /// Static, so the scheme is shared and outlives any one GameManager instance.
        /// </summary>
        public static controltype ControledBy = controltype.Keys;
        /// <summary>
        /// Color names collected in the current run. Each name must also match a child of the
        /// player prefab, because the spawn methods use it to light up that child.
        /// </summary>
        public List<string> ActivedColors = new List<string>();
        public static GameManager instance = null;
        public static bool loadingDone = false;

        [HideInInspector]
        public List<Level> StandardLevels = new List<Level>();
        [HideInInspector]
        public List<Level> UserLevels = new List<Level>();
        public Level TestingLevel = new Level();
        /// <summary>
        /// Set from StandardLevels when a level starts. Its isFavorite flag decides whether
        /// completing the level is saved as progress.
        /// </summary>
        public Level PlayingLevelObj = new Level();
        public TextAsset _LevelData;

        public List<string> StandardTilesTypes = new List<string>();

        public GridManager levelScript;
        public GameObject DeepDroper;

        /// <summary>
        /// 1-based level number, so level 1 reads StandardLevels[0].
        /// </summary>
        public int PlayingLevel;

        /// <summary>
        /// Read after a life is lost to choose between respawning and opening the losing panel.
        /// </summary>
        public int lifes = 3;
        public bool paused;
        public int LastLevelDone;
        public bool UsingBetterGraphics;

        public int? OpenLevel = null;
        public GameObject MobileController;
        public bool playing;
        public List<Sprite> RandoBaseSprites;

        /// <summary>
        /// The order here matters. levelScript must be set before any level starts. LoadPlayerData
        /// reads and writes audioManager.instance volumes, so the audio manager must already be
        /// awake.
        /// </summary>
        void Awake()
        {
            if (Application.platform == RuntimePlatform.Android)
            {
                ControledBy = controltype.Remote;
            }


            if (instance == null)
                instance = this;

            else if (instance != this)
                Destroy(gameObject);

            DontDestroyOnLoad(gameObject);

            levelScript = GetComponent<GridManager>();

            LoadLevels();

            LoadPlayerData();
        }

        public void Reset()
        {
            lifes = 3;
        }

        public void InitGame(int level)
        {
            StartCoroutine(Init(level));
        }

        public void InitTestMode()
        {
            StartCoroutine(InitTest());
        }

        /// <summary>
        /// lifes is reset right after the coroutine starts, which is well before the player spawns
        /// a second later.
        /// </summary>
        public void TryAgain()
        {
            InitGame(PlayingLevel);
            lifes = 3;
        }

        /// <summary>
        /// A time scale of 0 also stalls every WaitForSeconds in the coroutines here, because that
        /// wait uses scaled time. The method returns the new paused state.
        /// </summary>
        public bool Pause()
        {
            Time.timeScale = 0;
            audioManager.instance.Pause();
            return paused = true;
        }
        public bool UnPause()
        {
            Time.timeScale = 1;
            audioManager.instance.UnPause();
            return paused = false;
        }

        /// <summary>
        /// LoadScene takes effect only at the end of the frame. UnPause must run before the
        /// one-second wait, since with timeScale at 0 the wait would never finish. The wait lets
        /// the new scene exist before TestLevel and the FindFirstObjectByType lookups search it.
        /// </summary>
        IEnumerator InitTest()
        {
            audioManager.instance.StopMusic();

            SceneManager.LoadScene("testmode");

            UnPause();
            yield return new WaitForSeconds(1);


            levelScript.TestLevel();

            // The player spawns at the marker's _playerDouble and is parented to it.
            Transform startpos = FindFirstObjectByType<startplayer>()._playerDouble.transform;

            InitPlayer(0, startpos, startpos.rotation, startpos);

            yield return new WaitForSeconds(1);


            audioManager.instance.PlayMusic(audioManager.instance.musics[0], 0.5f, true);
        }

        /// <summary>
        /// Returns from test mode to the builder. It clears the tiles, reloads buildmode, and one
        /// second later hands TestingLevel back to LevelCreator.
        /// </summary>
        public IEnumerator retrieveTestlevel()
        {
            levelScript.Tiles.Clear();
            playing = false;
            audioManager.instance.StopMusic();

            UnPause();

            SceneManager.LoadScene("buildmode");


            yield return new WaitForSeconds(1);

            FindFirstObjectByType<LevelCreator>().LoadCreatedLevel(TestingLevel);
        }

        IEnumerator Init(int level)
        {
            audioManager.instance.StopMusic();

            SceneManager.LoadScene("game");

            UnPause();
            yield return new WaitForSeconds(1);


            // Example: level 3 stores PlayingLevel = 3 and PlayingLevelObj = StandardLevels[2].
            PlayingLevel = level;
            PlayingLevelObj = StandardLevels[level - 1];

            levelScript.LoadLevel(PlayingLevel);

            Transform startpos = FindFirstObjectByType<startplayer>()._playerDouble.transform;

            InitPlayer(0, startpos, startpos.rotation, startpos);

            yield return new WaitForSeconds(1);

            audioManager.instance.PlayMusic(audioManager.instance.musics[0], 0.5f, true);
        }

        public void ActiveCubeColor(string color)
        {
            // Membership is tested with Contains, so a name found inside an already active name
            // counts as present. For an added color, this also plays the player's animator trigger
            // of the same name.
            if (!ActivedColors.Any(str => str.Contains(color)))
            {
                ActivedColors.Add(color);
                GameObject.FindWithTag("Player").GetComponent<Animator>().SetTrigger(color);
                // The sixth distinct color finishes the level.
                if (ActivedColors.Count == 6)
                    StartCoroutine(CompleteLevel());
            }
        }

        IEnumerator CompleteLevel()
        {
            // Progress is saved only when this level is beyond the best so far and the level is
            // flagged isFavorite.
            if (PlayingLevel > LastLevelDone && PlayingLevelObj.isFavorite)
            {
                LastLevelDone = PlayingLevel;
                SavePlayerData();
            }

            yield return new WaitForSeconds(0);
            FindFirstObjectByType<startplayer>().SetCompleted();
        }

        public void PlayNextlevel()
        {
            UnPause();
            // Example: with 20 standard levels, finishing level 19 starts level 20. Finishing
            // level 20 loads the "loading" scene instead.
            if (PlayingLevel + 1 <= StandardLevels.Count)
            {
                PlayingLevel += 1;
                InitGame(PlayingLevel);
            }
            else
            {
                SceneManager.LoadScene("loading");
            }
        }

        /// <summary>
        /// Drops the player into the void. The player is re-parented under DeepDroper, which gets a
        /// Rigidbody and a downward force of 40 for 0.7 seconds. Both components are then removed
        /// so DeepDroper can be reused on the next fall.
        /// </summary>
        public IEnumerator DropTheCube()
        {
            FindFirstObjectByType<CameraFollow>().SetCurrentSector(null);
            playing = false;
            audioManager.instance.PlaySingle(audioManager.instance.clips[13]);
            Transform playerTransform = GameObject.FindGameObjectWithTag("Player").transform;
            DeepDroper.transform.position = playerTransform.position;
            playerTransform.parent = DeepDroper.transform;

            DeepDroper.AddComponent<Rigidbody>();
            DeepDroper.AddComponent<ConstantForce>();
            DeepDroper.GetComponent<ConstantForce>().force = new Vector3(0, -40, 0);

            yield return new WaitForSeconds(0.7f);

            Destroy(DeepDroper.GetComponent<ConstantForce>());
            Destroy(DeepDroper.GetComponent<Rigidbody>());

            // A life is taken through lifeControl only in the "game" scene.
            if (SceneManager.GetActiveScene().name == "game")
            {
                FindFirstObjectByType<lifeControl>().loseLife();
            }

            if (lifes > 0)
            {
                killAndRespaw();
            }
            else
            {
                yield return new WaitForSeconds(1);

                // The losing panel opens only if Canvas_Screen has a Loose_Screen child. Pause
                // then freezes time while the panel shows.
                if (GameObject.Find("Canvas_Screen").transform.Find("Loose_Screen"))
                {
                    Destroy(GameObject.FindGameObjectWithTag("Player"));
                    Animator anim = GameObject.Find("Canvas_Screen").transform.Find("Loose_Screen").GetComponent<Animator>();

                    instance.Pause();
                    audioManager.instance.PlaySingle(audioManager.instance.clips[15]);
                    FindFirstObjectByType<ScreenManager>().OpenPanel(anim);
                }
            }
        }

        /// <summary>
        /// Respawns at the startplayer marker itself, not at its _playerDouble, after a one-second
        /// delay.
        /// </summary>
        void killAndRespaw()
        {
            Destroy(GameObject.FindGameObjectWithTag("Player"));
            PlaceThePlayer(1, FindFirstObjectByType<startplayer>().transform, Quaternion.identity, null);
        }

        IEnumerator Explode()
        {
            Transform playerTransform = GameObject.FindGameObjectWithTag("Player").transform;
            // Shifts the effect slightly below and behind the player. Example: a player at (2, 1,
            // 4) gets the effect at (1.99, 0.5, 3.93).
            Vector3 correctedpos = new Vector3(playerTransform.position.x - 0.01f, playerTransform.position.y - 0.5f, playerTransform.position.z - 0.07f);
            FXManager.instance.AddFX(1, correctedpos);
            audioManager.instance.PlaySingle(audioManager.instance.clips[14]);
            Destroy(GameObject.FindGameObjectWithTag("Player"));

            if (lifes > 0)
            {
                PlaceThePlayer(1, FindFirstObjectByType<startplayer>().transform, Quaternion.identity, null);
            }
            else
            {
                yield return new WaitForSeconds(1);

                if (GameObject.Find("Canvas_Screen").transform.Find("Loose_Screen"))
                {
                    Animator anim = GameObject.Find("Canvas_Screen").transform.Find("Loose_Screen").GetComponent<Animator>();

                    instance.Pause();
                    audioManager.instance.PlaySingle(audioManager.instance.clips[5]);
                    FindFirstObjectByType<ScreenManager>().OpenPanel(anim);
                }
            }
        }

        /// <summary>
        /// Stops play at once and takes a life through lifeControl when one exists in the scene.
        /// The explosion and the respawn or losing panel then follow in the Explode coroutine.
        /// </summary>
        public void ExplodeAndRespaw()
        {
            playing = false;
            if (FindFirstObjectByType<lifeControl>())
            {
                FindFirstObjectByType<lifeControl>().loseLife();
            }
            StartCoroutine(Explode());
        }
        /// <summary>
        /// Respaw instantly in the game start
        /// </summary>
        public void InitPlayer(float wait, Transform _transform, Quaternion angle, Transform parent)
        {
            // The wait argument is not used here, and the player is spawned immediately.
            Vector3 pos = _transform.position;
            pos.x = Mathf.Round(pos.x);
            pos.y = Mathf.Round(pos.y);
            pos.z = Mathf.Round(pos.z);
            // Element 0 of GridManager's GameObjects is the prefab spawned as the player here and
            // in placetheplayer.
            GameObject player = Instantiate(levelScript.GameObjects[0], pos, angle) as GameObject;
            player.transform.position = _transform.position;
            player.transform.rotation = angle;

            if (parent != null)
                player.transform.parent = parent;

            // Lights each color already collected by enabling the first child of the player child
            // with that name.
            foreach (string color in ActivedColors)
            {
                player.transform.Find(color).GetChild(0).gameObject.SetActive(true);
            }
        }

        /// <summary>
        /// Respaw in the level with a delay
        /// </summary>
        public void PlaceThePlayer(float wait, Transform _transform, Quaternion angle, Transform parent)
        {
            // The coroutine always gets a null parent, so a respawned player stays at the scene
            // root.
            StartCoroutine(placetheplayer(wait, _transform, angle, null));
        }
        IEnumerator placetheplayer(float Wait, Transform _transform, Quaternion angle, Transform parent)
        {
            yield return new WaitForSeconds(Wait);
            // Snaps the spawn point to whole units, then lifts it by half a unit. Example: a
            // marker at (2.4, 0.6, 3.7) gives (2, 1, 4), and the player ends up at (2, 1.5, 4).
            Vector3 pos = _transform.position;
            pos.x = Mathf.Round(pos.x);
            pos.y = Mathf.Round(pos.y);
            pos.z = Mathf.Round(pos.z);
            GameObject player = Instantiate(levelScript.GameObjects[0], pos, angle) as GameObject;
            GameObject.FindWithTag("Player").GetComponent<Animator>().enabled = true;
            player.GetComponent<Animator>().SetTrigger("teleport");
            audioManager.instance.PlaySingle(audioManager.instance.clips[0]);

            if (parent != null)
                player.transform.parent = parent;

            foreach (string color in ActivedColors)
            {
                player.transform.Find(color).GetChild(0).gameObject.SetActive(true);
            }

            player.transform.localEulerAngles = new Vector3(0, 90, 0);

            player.transform.position = pos + new Vector3(0, 0.5f, 0);

            // After 0.1 seconds the Player component is re-enabled with ismoving cleared, and the
            // tile under the player is run. The tag lookup guards against the player being gone by
            // then.
            yield return new WaitForSeconds(0.1f);
            if (GameObject.FindWithTag("Player"))
            {
                GameObject.FindWithTag("Player").GetComponent<Player>().enabled = true;
                GameObject.FindWithTag("Player").GetComponent<Player>().ismoving = false;
                GameObject.FindWithTag("Player").GetComponent<Player>().DoTileFunction();
            }
            // Play resumes only once the respawn has finished.
            playing = true;
        }

        /// <summary>
        /// Overwrites playerdata.dat with the current progress, graphics choice and both audio
        /// volumes. The tiletypes list is not set here.
        /// </summary>
        public void SavePlayerData()
        {
            BinaryFormatter bf = new BinaryFormatter();

            FileStream file = File.Create(Application.persistentDataPath + "/playerdata.dat");

            PlayerData data = new PlayerData();
            data.LastLevelDone = LastLevelDone;
            data.BetterGraphics = UsingBetterGraphics;
            data.MusicVolume = audioManager.instance.musicSource.volume;
            data.EfxVolume = audioManager.instance.efxSource.volume;

            Debug.Log("saving player data, last level: " + LastLevelDone);

            bf.Serialize(file, data);

            file.Close();
        }

        /// <summary>
        /// On the first run, no file exists yet, so the current values are written out as the
        /// defaults.
        /// </summary>
        public void LoadPlayerData()
        {
            if (File.Exists(Application.persistentDataPath + "/playerdata.dat"))
            {
                BinaryFormatter bf = new BinaryFormatter();

                FileStream file = File.Open(Application.persistentDataPath + "/playerdata.dat", FileMode.Open);

                PlayerData data = (PlayerData)bf.Deserialize(file);
                file.Close();

                LastLevelDone = data.LastLevelDone;
                UsingBetterGraphics = data.BetterGraphics;
                audioManager.instance.musicSource.volume = data.MusicVolume;
                audioManager.instance.efxSource.volume = data.EfxVolume;

                Debug.Log("loading player data " + Application.persistentDataPath + ", last level: " + data.LastLevelDone);
            }
            else
            {
                SavePlayerData();
            }
        }

        /// <summary>
        /// Writes the same data as SavePlayerData and also stores a copy of StandardTilesTypes.
        /// </summary>
        public void UpdateTileTypes()
        {
            BinaryFormatter bf = new BinaryFormatter();

            FileStream file = File.Create(Application.persistentDataPath + "/playerdata.dat");

            PlayerData data = new PlayerData();
            data.LastLevelDone = LastLevelDone;
            data.BetterGraphics = UsingBetterGraphics;
            data.MusicVolume = audioManager.instance.musicSource.volume;
            data.EfxVolume = audioManager.instance.efxSource.volume;
            data.tiletypes = new List<string>();
            data.tiletypes.AddRange(StandardTilesTypes);

            bf.Serialize(file, data);

            file.Close();
        }

        /// <summary>
        /// On the first run, the bundled "leveldata" resource is deserialized and copied to
        /// persistentDataPath. Later runs read that copy instead. If Levels is null, StandardLevels
        /// keeps its previous contents.
        /// </summary>
        public void LoadLevels()
        {
            if (!File.Exists(Application.persistentDataPath + "/leveldata.dat"))
            {
                // Create a stream to read from

                Stream stream = new MemoryStream((Resources.Load("leveldata") as TextAsset).bytes);

                // Convert the object to the desired object type.
                BinaryFormatter binaryFormatter = new BinaryFormatter();
                LevelData _leveldata = (LevelData)binaryFormatter.Deserialize(stream);
                if (_leveldata.Levels != null) StandardLevels = new List<Level>(_leveldata.Levels);

                stream = File.Create(Application.persistentDataPath + "/leveldata.dat");
                binaryFormatter.Serialize(stream, _leveldata);
                stream.Close();
            }
            else
            {
                BinaryFormatter bf = new BinaryFormatter();
                FileStream file = File.Open(Application.persistentDataPath + "/leveldata.dat", FileMode.Open);
                LevelData _leveldata = (LevelData)bf.Deserialize(file);
                if (_leveldata.Levels != null) StandardLevels = new List<Level>(_leveldata.Levels);

                bf.Serialize(file, _leveldata);
                file.Close();
            }
        }

        void Update()
        {

        }
    }
}
