/*
 * A Unity UI controller that swaps between screen panels and maps number, Menu, Escape and
 * function keys to menu navigation and level-editor actions. Each panel is driven by an Animator
 * with an "Open" bool. OpenPanel closes the current panel by clearing its bool, restoring the
 * earlier selection and deactivating it at end of frame, then activates the new one on top and
 * selects its first usable control. m_Open and Last_Open hold the current and previous panel, and
 * OnEnable must compute the parameter hash before any panel opens. Update takes one branch outside
 * the "buildmode" scene and another inside it, and LateUpdate keeps the two list objects in step
 * with FavoritesSelected.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.PostProcessing;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using UnityEngine.EventSystems;


namespace cubo
{
    public partial class ScreenManager : MonoBehaviour
    {
        //all first screens that need to be opened
        [SerializeField] public Animator initiallyOpen;
        /// <summary>
        /// True shows the favorites list (SwitchLevelType[0]), false the other list
        /// (SwitchLevelType[1]); outside build mode Update resets it to true on every frame where
        /// OpenLevel_Screen is not open.
        /// </summary>
        [HideInInspector]
        public bool FavoritesSelected = true;
        /// <summary>
        /// Needs at least two entries, because LateUpdate indexes 0 and 1 in the buildmode and menu
        /// scenes.
        /// </summary>
        [SerializeField] public List<GameObject> SwitchLevelType = new List<GameObject>();
 
        //Animator helpers
        //current screen open
        public Animator m_Open;
        /// <summary>
        /// Set by OpenPanel to the panel being replaced, so only one step of history exists:
        /// calling OpenLastPanel twice toggles between the same two panels.
        /// </summary>
        Animator Last_Open;
        //animtior open var
        int m_OpenParameterId;
        /// <summary>
        /// Selection saved when a panel opens and handed back to the EventSystem when that panel
        /// closes.
        /// </summary>
        GameObject m_PreviouslySelected;

        const string k_OpenTransitionName = "Open";
        const string k_ClosedStateName = "Closed";
        
        [SerializeField] public GameObject[] buildButtons;

        /// <summary>
        /// Fixed once in Start from the scene name; it picks which branch of Update runs for the
        /// life of this component.
        /// </summary>
        bool buildmode = false;

        /// <summary>
        /// Toggled by setBuildMode; outside the build scene it gates switching the level list to
        /// the non-favorites view with key 2.
        /// </summary>
        bool buildmodeEnabled = false;

        void Start(){
            // if we are in build mode add the buttons
            if(SceneManager.GetActiveScene().name == "buildmode"){
                buildmode = true;
            }
            else
            {
                buildmode = false;
            }
        }

        void LateUpdate(){
            if(SceneManager.GetActiveScene().name == "buildmode" || SceneManager.GetActiveScene().name == "menu"){
                if(FavoritesSelected){
                    // SetActive is only called when the wanted object is inactive, so nothing
                    // changes on frames where the objects already match.
                    if(!SwitchLevelType[0].active){
                        SwitchLevelType[0].SetActive(true);
                        SwitchLevelType[1].SetActive(false);
                    }
                }
                else
                        {
                            if(!SwitchLevelType[1].active){
                                SwitchLevelType[0].SetActive(false);
                                SwitchLevelType[1].SetActive(true);
                            }
                        }
            }

        }

        /// <summary>
        /// Writes the flag onto every button, which realigns them with buildmodeEnabled.
        /// </summary>
        public void checkBuildMode(){
            foreach(var element in buildButtons){
                element.SetActive(buildmodeEnabled);
            }
        }

        /// <summary>
        /// Inverts each button's own active state instead of copying the flag, so the buttons
        /// follow buildmodeEnabled as long as they matched it beforehand.
        /// </summary>
        public void setBuildMode(){
            buildmodeEnabled = !buildmodeEnabled;
            audioManager.instance.PlaySingle(audioManager.instance.clips[17]);
            foreach(var element in buildButtons){
                element.SetActive(!element.active);
            }

        }

        void Update()
        {
            if(!buildmode){
                // With no panel open, nothing in this branch runs, not even the title-screen
                // start.
                if(!m_Open) return;
                if(m_Open.gameObject.name == "OpenLevel_Screen"){
                    if (Input.GetKeyDown(KeyCode.Alpha1))
                    {
                        // Pressing 1 while favorites are already shown returns from Update, so the
                        // remaining key checks are skipped for this frame.
                        if(FavoritesSelected)
                            return;
                        else
                            FavoritesSelected = true;

                        FindFirstObjectByType<LevelScreenLoader>().populate(FavoritesSelected);
                    }
                    if (Input.GetKeyDown(KeyCode.Alpha2))
                    {
                        // Switching to the other list needs build mode to have been enabled with
                        // key 4 first; otherwise Update returns here.
                        if(!buildmodeEnabled)
                            return;
                        else
                            FavoritesSelected = false;

                        FindFirstObjectByType<LevelScreenLoader>().populate(FavoritesSelected);
                    }
                }
                else
                    FavoritesSelected = true; //default favorited levels


                // Build mode can only be toggled from the DefaultScreen panel in the menu scene.
                if (Input.GetKeyDown(KeyCode.Alpha4)){
                    if(SceneManager.GetActiveScene().name == "menu"){
                        if(m_Open.gameObject.name == "DefaultScreen")
                            setBuildMode();
                    }
                }

                if (Input.GetKeyDown(KeyCode.Menu))
                {
                    // The whole test holds only while DefaultScreen is the open panel.
                    if ((m_Open.gameObject.name != "GameMode_Screen") && (m_Open.gameObject.name == "DefaultScreen"))
                    {
                        // Transform.Find also finds inactive children, so this works while the
                        // menu panel is hidden; GameObject.Find needs Canvas_Screen itself to be
                        // active.
                        if (GameObject.Find("Canvas_Screen").transform.Find("MainMenu_Screen"))
                        {
                            Animator anim = GameObject.Find("Canvas_Screen").transform.Find("MainMenu_Screen").GetComponent<Animator>();
                            if (m_Open != anim)
                            {
                                GameManager.instance.Pause();
                                audioManager.instance.PlaySingle(audioManager.instance.clips[5]);
                                OpenPanel(anim);
                            }
                        }

                        //testmode exit back to level creator
                        if(SceneManager.GetActiveScene().name == "testmode"){
                            Animator anim = GameObject.Find("Canvas_Screen").transform.Find("MainMenu_Screen").GetComponent<Animator>();
                            // In the testmode scene the block above has usually already opened the
                            // menu and set m_Open to it, so this check stops a second pause and
                            // sound.
                            if (m_Open != anim)
                            {
                                GameManager.instance.Pause();
                                audioManager.instance.PlaySingle(audioManager.instance.clips[5]);
                                OpenPanel(anim);
                            }
                        }
                    }
                }

                //ESCAPE
                if (Input.GetKeyDown(KeyCode.Escape))
                {
                    //close a main menu screen - only avaiable when not in busy level with a successful solve
                    if (m_Open.gameObject.name == "MainMenu_Screen" || m_Open.gameObject.name == "Menu_Screen")
                    {
                        // Escape from either menu panel always returns to DefaultScreen rather
                        // than to history; OpenPanel then overwrites Last_Open with the menu panel
                        // being closed.
                        Last_Open = GameObject.Find("Canvas_Screen").transform.Find("DefaultScreen").GetComponent<Animator>();
                        GameManager.instance.UnPause();
                        if (Last_Open != null)
                        {
                            OpenPanel(Last_Open);
                        }


                    }//close main menu subscreens - available from everywhere
                    // m_Open already holds DefaultScreen if the block above ran, so the two Escape
                    // cases never both fire in one frame.
                    if (m_Open.gameObject.name == "Options_Screen" || m_Open.gameObject.name == "OpenLevel_Screen")
                    {
                        OpenLastPanel();
                    }
                    

                }


                //start game if we are at the titlescreen
                if ((m_Open.gameObject.name == "StartPLayScreen") && (Input.anyKeyDown) && !Input.GetKeyDown(KeyCode.Escape))
                {
                    StartCoroutine(StartGame());
                    return;
                }
            }
            else{
//buildmode activated
                //select levelset to edit
                if(m_Open.gameObject.name == "OpenLevel_Screen"){
                    if (Input.GetKeyDown(KeyCode.Alpha1))
                    {
                        if(FavoritesSelected)
                            return;
                        else
                            FavoritesSelected = true;

                        FindFirstObjectByType<LevelScreenLoader>().populate(FavoritesSelected);
                    }
                    if (Input.GetKeyDown(KeyCode.Alpha2))
                    {
                        // Inside the build scene the other list needs no build-mode toggle and is
                        // repopulated even if it is already shown.
                        FavoritesSelected = false;

                        FindFirstObjectByType<LevelScreenLoader>().populate(FavoritesSelected);
                    }
                }

                //open build mode options
                if(m_Open.gameObject.name == "DefaultScreen"){
                    //add favorite
                    if (Input.GetKeyDown(KeyCode.Alpha1))
                    {
                        // OpenLevel is a nullable int; with no level open, favoriting is skipped
                        // and Update returns.
                        if(GameManager.instance.OpenLevel == null)
                            return;
					
                        LevelCreator.instance.SetLevelFavorite((int)GameManager.instance.OpenLevel);
                    }

                    //create new level
                    if (Input.GetKeyDown(KeyCode.Alpha2))
                    {
                        LevelCreator.instance.NewLevel();
                    }

                    //load existing level
                    if (Input.GetKeyDown(KeyCode.Alpha3))
                    {

                        if (GameObject.Find("Canvas_Screen").transform.Find("OpenLevel_Screen"))
                        {
                            Animator anim = GameObject.Find("Canvas_Screen").transform.Find("OpenLevel_Screen").GetComponent<Animator>();
                            // Goes through the first ScreenManager found in the scene rather than
                            // this instance.
                            FindFirstObjectByType<ScreenManager>().OpenPanel(anim);
                            FindFirstObjectByType<LevelScreenLoader>().populate(FavoritesSelected);
                        }
                    }

                    //try level.
                    if (Input.GetKeyDown(KeyCode.Alpha4))
                    {
                        LevelCreator.instance.TryLevel();
                    }

                    //edit level update stuff
                    if (Input.GetKeyDown(KeyCode.Alpha5))
                    {
                        // The update confirmation only opens when a level is loaded and the canvas
                        // has that panel.
                        if(GameManager.instance.OpenLevel != null && GameObject.Find("Canvas_Screen").transform.Find("UpdateConfirm_Screen")){
                            Animator anim = GameObject.Find("Canvas_Screen").transform.Find("UpdateConfirm_Screen").GetComponent<Animator>();
                            OpenPanel(anim);
                        }
                    }

                    //save level
                    if (Input.GetKeyDown(KeyCode.Alpha6))
                    {
                        if(GameObject.Find("Canvas_Screen").transform.Find("SaveConfirm_Screen")){
                            Animator anim = GameObject.Find("Canvas_Screen").transform.Find("SaveConfirm_Screen").GetComponent<Animator>();
                            OpenPanel(anim);
                        }
                    }

                    if(Input.GetKeyDown(KeyCode.Alpha0)){
                        if(GameObject.Find("Canvas_Screen").transform.Find("QuitConfirm_Screen")){
                            Animator anim = GameObject.Find("Canvas_Screen").transform.Find("QuitConfirm_Screen").GetComponent<Animator>();
                            OpenPanel(anim);
                        }
                    }

                    //delete
                    if(Input.GetKeyDown(KeyCode.Alpha7)){
                        if(GameObject.Find("Canvas_Screen").transform.Find("DeleteConfirm_Screen")){
                            Animator anim = GameObject.Find("Canvas_Screen").transform.Find("DeleteConfirm_Screen").GetComponent<Animator>();
                            OpenPanel(anim);
                        }
                        }

                    //previous level
                    if(Input.GetKeyDown(KeyCode.Alpha8)){
                        // Level numbers start at 1: with OpenLevel 1, 1 - 1 > 0 is false, so
                        // nothing moves; a null OpenLevel also gives false.
                        if(GameManager.instance.OpenLevel -1 > 0){
                            LevelCreator.instance.MoveLevel(-1);
                        }
                    }
                    
                    //next level
                    if(Input.GetKeyDown(KeyCode.Alpha9)){
                        // With 10 standard levels, OpenLevel 9 can move forward (10 <= 10) but
                        // OpenLevel 10 cannot; a null OpenLevel gives false.
                        if(GameManager.instance.OpenLevel +1 <= GameManager.instance.StandardLevels.Count){
                            LevelCreator.instance.MoveLevel(1);
                        }
                    }
                    

                    //quickly switch to next level without having to open site
                    if(Input.GetKeyDown(KeyCode.F3)){
                        // The explicit null check matters here because the int cast below would
                        // throw on a null nullable.
                        if(GameManager.instance.OpenLevel==null)
                            return;

                        if(GameManager.instance.OpenLevel +1 <= GameManager.instance.StandardLevels.Count){
                            LevelCreator.instance.LoadCreatedLevel((int)GameManager.instance.OpenLevel +1);
                        }
                    }
                    //quickly switch to previous level without having to open site
                    if(Input.GetKeyDown(KeyCode.F2)){
                        if(GameManager.instance.OpenLevel==null)
                            return;


                        if(GameManager.instance.OpenLevel -1 > 0){
                            LevelCreator.instance.LoadCreatedLevel((int)GameManager.instance.OpenLevel -1);
                        }
                    }
                }

            }
        }

        /// <summary>
        /// Opens DefaultScreen, waits 0.3 seconds of scaled game time so the panel change can play,
        /// then lets the player's cube go.
        /// </summary>
        IEnumerator StartGame()
        {
            
            Animator anim = GameObject.Find("Canvas_Screen").transform.Find("DefaultScreen").GetComponent<Animator>();
            FindFirstObjectByType<ScreenManager>().OpenPanel(anim);


            yield return new WaitForSeconds(0.3f);

            FindFirstObjectByType<startplayer>().ReleaseTheCube();
        }

        public void SelectFirstChild(GameObject obj)
        {
            EventSystem.current.SetSelectedGameObject(obj);
        }

        /// <summary>
        /// Post-processing follows the graphics setting only when a PostProcessingBehaviour exists;
        /// level lights follow it only once loading has finished.
        /// </summary>
        public void UpdateGraphics()
        {
            if (FindFirstObjectByType<PostProcessingBehaviour>())
            {
                FindFirstObjectByType<PostProcessingBehaviour>().enabled = GameManager.instance.UsingBetterGraphics;
                if(GameManager.loadingDone)
                    UpdateLevelGraphics();
            }
        }

        public void UpdateLevelGraphics()
        {
            bool is_on = GameManager.instance.UsingBetterGraphics;
            //All Level Lights
            foreach (Light light in FindObjectsOfType<Light>())
            {
                light.enabled = is_on;
            }
        }

        public void OnEnable()
        {

            //reset the animation of this script to be open id
            m_OpenParameterId = Animator.StringToHash(k_OpenTransitionName);

            if (initiallyOpen == null)
                return;

            OpenPanel(initiallyOpen);
        }
        //button use 
        public void OpenLastPanel()
        {
            if (Last_Open != null)
            {
                OpenPanel(Last_Open);
            }
        }

        public void OpenPanel(Animator anim)
        {
            // Reopening the current panel does nothing, which also keeps Last_Open from pointing
            // at the panel itself.
            if (m_Open == anim)
                return;

            // Captured before CloseCurrent, because CloseCurrent sets m_Open to null.
            Last_Open = m_Open;

            //disable all other screens
            CloseCurrent();

            anim.gameObject.SetActive(true);
            // Read after CloseCurrent has restored the closing panel's saved selection, so that
            // earlier selection is carried forward to the new panel.
            var newPreviouslySelected = EventSystem.current.currentSelectedGameObject;

            // The last sibling is drawn above the other panels under the same parent.
            anim.transform.SetAsLastSibling();

            m_PreviouslySelected = newPreviouslySelected;

            m_Open = anim;
            m_Open.SetBool(m_OpenParameterId, true);

            // This can be null if the panel has no active, interactable Selectable, which leaves
            // nothing selected.
            GameObject go = FindFirstEnabledSelectable(anim.gameObject);

            SelectFirstChild(go);
        }

        //open panel with delay before
        #region Coroutine
        public void OpenPanel(Animator anim, float delay)
        {
            StartCoroutine(EnablePanelDelayed(anim, delay));
        }
        /// <summary>
        /// Unlike OpenPanel, this never updates Last_Open, and the same-panel check runs only
        /// before the wait.
        /// </summary>
        private IEnumerator EnablePanelDelayed(Animator anim, float time){

            if (m_Open == anim){
                yield break;
            }
            
            yield return new WaitForSeconds(time);

            // Here the panel is activated and the selection read before CloseCurrent, so the saved
            // selection is whatever was selected in the closing panel.
            anim.gameObject.SetActive(true);
            var newPreviouslySelected = EventSystem.current.currentSelectedGameObject;

            anim.transform.SetAsLastSibling();

            CloseCurrent();
            m_PreviouslySelected = newPreviouslySelected;
            m_Open = anim;

            
            m_Open.SetBool(m_OpenParameterId, true);
            GameObject go = FindFirstEnabledSelectable(anim.gameObject);

            SelectFirstChild(go);
        }

        #endregion

        static GameObject FindFirstEnabledSelectable(GameObject gameObject)
        {
            GameObject go = null;
            // Includes inactive children, but the IsActive test skips them; the first match in
            // hierarchy order wins.
            var selectables = gameObject.GetComponentsInChildren<Selectable>(true);
            foreach (var selectable in selectables)
            {
                if (selectable.IsActive() && selectable.IsInteractable())
                {
                    go = selectable.gameObject;
                    break;
                }
            }
            return go;
        }

        public void CloseCurrent()
        {
            if (m_Open == null)
                return;

            m_Open.SetBool(m_OpenParameterId, false);
            SelectFirstChild(m_PreviouslySelected);
            // The panel is passed in because m_Open is cleared on the next line; it is deactivated
            // at end of frame instead of at once.
            StartCoroutine(DisablePanelDeleyed(m_Open));
            m_Open = null;
        }

        IEnumerator DisablePanelDeleyed(Animator anim)
        {
            yield return new WaitForEndOfFrame();
            // Runs after rendering of the frame in which CloseCurrent was called.
            anim.gameObject.SetActive(false);
        }
    }
}
