/*
 * Button, slider and toggle handlers for the UI. Each forwards to the audioManager, GameManager or
 * LevelCreator singletons, or to scene objects looked up when the event fires. No state is cached
 * between calls. Options controls read their current setting in OnEnable and write it back in the
 * Set methods. Editor buttons use ID and _name to identify the tile they stand for.
 */
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using UnityEngine;
using cubo;

public class UIButton : MonoBehaviour
{
    [HideInInspector]
    public Toggle graphics;
    /// <summary>
    /// When set, OnEnable refreshes this control from the live settings every time it becomes
    /// active.
    /// </summary>
    public bool IsOnOptionsScreen;
    public bool IsFirst;
    public Color ActiveColor;
    public Color InActiveColor;
    /// <summary>
    /// Used as the tile index for SelectUITile, setAttributeValue and the StandardTilesTypes
    /// lookup.
    /// </summary>
    [HideInInspector]
    public int ID;
    /// <summary>
    /// Category passed together with ID to SelectUITile.
    /// </summary>
    [HideInInspector]
    public string _name = "";

    void OnEnable()
    {
        if (IsOnOptionsScreen)
            LoadOptions();
    }

    public void playAudio(int clip)
    {
        audioManager.instance.PlaySingle(audioManager.instance.clips[clip]);
    }

	public void LoadLevel(int level)
    {
        // Music is stopped and the game is unpaused before the load, so GameManager's pause state
        // is cleared before the new scene starts.
        audioManager.instance.StopMusic();
        UnPause();
        SceneManager.LoadScene(level);
    }

    public void LoadLevelbyName(string levelname)
    {
        audioManager.instance.StopMusic();
        UnPause();
        SceneManager.LoadScene(levelname);
    }

    public void StartPlaying()
    {
        // GamePLayScreen is reached through Canvas_Screen's transform because GameObject.Find
        // skips inactive objects. Once it is activated, the plain Find below can locate it.
        if (GameObject.Find("Canvas_Screen").transform.Find("GamePLayScreen"))
        {
            GameObject.Find("Canvas_Screen").transform.Find("GamePLayScreen").gameObject.SetActive(true);
            Animator screen = GameObject.Find("GamePLayScreen").GetComponent<Animator>();
            GameObject.FindObjectOfType<ScreenManager>().OpenPanel(screen);
            GameObject.FindObjectOfType<startplayer>().ReleaseTheCube();
        }
    }

    public void SetMobileControllerActive(bool value)
    {
        // SendMessage calls the named method on the Player object's components.
        GameObject player = GameObject.FindWithTag("Player");
        if (value)
            player.GetComponent<Player>().SendMessage("ActiveMobileController");
        else
            player.GetComponent<Player>().SendMessage("DisableMobileController");
    }

    public void Pause()
    {
        GameManager.instance.Pause();
    }
    
    public void UnPause()
    {
        GameManager.instance.UnPause();
    }
    public void TryAgain()
    {
        UnPause();
        GameManager.instance.TryAgain();
    }

     public void PlayNext()
    {
       GameManager.instance.PlayNextlevel();
    }

    public void Quit()
    {
        // Returns to the "loading" scene rather than closing the application, which is what Exit
        // does.
        UnPause();
        audioManager.instance.StopMusic();
        SceneManager.LoadScene("loading");
         
    }
    
    public void Exit()
    {
        Application.Quit();
    }

    public void LoadOptions()
    {
        // The setting is chosen by the GameObject's name. Any name other than Music, EFX or
        // Graphics leaves the control unchanged.
        if (gameObject.name == "Music")
            GetComponent<Slider>().value = audioManager.instance.musicSource.volume;
        if (gameObject.name == "EFX")
            GetComponent<Slider>().value = audioManager.instance.efxSource.volume;
        if (gameObject.name == "Graphics")
            GetComponent<Toggle>().isOn = GameManager.instance.UsingBetterGraphics;
    }

    public void SaveOptions()
    {
        // The setters below assign live values only and do not call SavePlayerData, so changes
        // persist only when this runs.
        GameManager.instance.SavePlayerData();
    }

    public void SetMusicVolume()
    {
        audioManager.instance.musicSource.volume = GetComponent<Slider>().value;
    }

    public void SetEfxVolume()
    {
        audioManager.instance.efxSource.volume = GetComponent<Slider>().value;
    }

    public void SetGraphics()
    {
        GameManager.instance.UsingBetterGraphics = GetComponent<Toggle>().isOn;
        // ScreenManager is told to apply the new graphics setting immediately.
        GameObject.FindObjectOfType<ScreenManager>().UpdateGraphics();
    }

    public void OpenScreen(Animator screen)
    {
        // Sets the Animator's "open" bool directly, whereas OpenPanel routes the change through
        // ScreenManager.
        screen.SetBool("open", true);
    }

    public void OpenPanel(Animator screen)
    {
        GameObject.FindObjectOfType<ScreenManager>().OpenPanel(screen);
    }

    public void OpenLasScreen()
    {
        GameObject.FindObjectOfType<ScreenManager>().OpenLastPanel();
    }

    public void CloseScreen(Animator screen)
    {
        screen.SetBool("open", false);
    }

    public void NewLevel()
    {
        LevelCreator.instance.NewLevel();
    }

    public void TryLevel()
    {
        LevelCreator.instance.TryLevel();
    }

    public void UpdateLevel()
    {
        // With no level open there is nothing to update.
        if (!GameManager.instance.OpenLevel.HasValue)
            return;
        LevelCreator.instance.UpdateLevel();
    }

    public void SaveNewLevel()
    {
        LevelCreator.instance.SaveNewLevel();
    }

    public void LoadCreatedLevel()
    {
        LevelCreator.instance.LoadCreatedLevel(GetComponent<LevelButton>().id);
    }

    public void SetAttribute(int att)
    {
        LevelCreator.instance.setAttributeValue(att, ID);
    }

    public void SetActiveColor()
    {
        GetComponent<Image>().color = ActiveColor;
    }

    public void SetInactiveColor()
    {
        GetComponent<Image>().color = InActiveColor;
    }

    public void SetInteractionMode(string mode)
    {
        // Entering adding or editing clears the selected tile and resets the tile bar to index 0
        // of "basic". Repeating the current mode does nothing, so the selection survives.
        // waitingfortarget keeps the selection, and unknown strings are ignored.
        if (mode == "adding")
        {
            if (LevelCreator.instance.interactingMode != interactingType.adding)
            {
                LevelCreator.instance.SetInteractionMode(interactingType.adding);
                LevelCreator.instance.SelectedTile = null;
                LevelCreator.instance.SelectedTileUI = 0;
                GameObject.FindObjectOfType<TilesBarControl>().SelectUITile(0, "basic");
                GameObject.FindObjectOfType<TilesBarControl>().FocusSelected();
            }
        }
        else if (mode == "editing")
        {
            if (LevelCreator.instance.interactingMode != interactingType.editing)
            {
                LevelCreator.instance.SetInteractionMode(interactingType.editing);
                LevelCreator.instance.SelectedTile = null;
                LevelCreator.instance.SelectedTileUI = 0;
                GameObject.FindObjectOfType<TilesBarControl>().SelectUITile(0, "basic");
                GameObject.FindObjectOfType<TilesBarControl>().FocusSelected();
            }
        }
        else if (mode == "waitingfortarget")
        {
            if (LevelCreator.instance.interactingMode != interactingType.waitingforTarget)
                LevelCreator.instance.SetInteractionMode(interactingType.waitingforTarget);
        }
    }

    public void SelectTileUI()
    {
        GameObject.FindObjectOfType<TilesBarControl>().SelectUITile(ID, _name);
        // In editing mode, with a selected tile that is not empty, choosing from the bar replaces
        // that tile. Otherwise the click only changes the bar selection.
        if (LevelCreator.instance.interactingMode == interactingType.editing && LevelCreator.instance.SelectedTile.HasValue && !LevelCreator.instance.selected.Empty)
            ReplaceSelectedTile();
    }

    public void ReplaceSelectedTile()
    {
        // ID indexes the standard types, so ID 2 picks the third entry.
        string tileType = GameManager.instance.StandardTilesTypes[ID];
        LevelCreator.instance.ReplaceTile(tileType);
        ShowQuickMenu();
    }

    public void SetTarget()
    {
        SetInteractionMode("waitingfortarget");
    }

    public void ShowQuickMenu()
    {
        LevelCreator.instance.ShowQuickMenu();
    }

    public void AplyColor(int value)
    {
        LevelCreator.instance.SetTileColor(value);
    }

    public void RotateTile()
    {
        LevelCreator.instance.RotateTile();
    }

    public void QuitToBuilder()
    {
        audioManager.instance.StopMusic();
        // The coroutine is started by name on GameManager, so it is not tied to this button's
        // lifetime. It requires a retrieveTestlevel coroutine method on GameManager.
        GameManager.instance.StartCoroutine("retrieveTestlevel");
    }

    public void DeleteLevel()
    {
        // Passes one less than OpenLevel, so an OpenLevel of 3 deletes index 2.
        LevelCreator.instance.DeleteLevel(GameManager.instance.OpenLevel.Value - 1);
    }

    void Update()
    {

    }
}
