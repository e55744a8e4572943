/*
 * Checks start-up and the main menu: a first start on an empty folder, a restart that reads
 * changed data files, how the level list filters and locks levels, options that persist, and Exit.
 * Each Session uses a fresh temporary folder. A second Session on the same folder shows what the
 * first one saved.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Runtime.Serialization.Formatters.Binary;
using cubo;
using UnityEngine.PostProcessing;
using UnityEngine.UI;
using Xunit;

namespace Tests
{
    public class StartTests
    {
        [Fact]
        public void FirstStartCopiesLevelsWritesPlayerDataAndOpensMenu()
        {
            var s = new Session();
            Assert.Equal("[menu] panel=DefaultScreen", s.Last);
            // Unity converts each singleton to true only when it exists.
            Assert.True(GameManager.instance && audioManager.instance && FXManager.instance);
            Assert.True(File.Exists(Path.Combine(s.Dir, "leveldata.dat")));
            Assert.True(File.Exists(Path.Combine(s.Dir, "playerdata.dat")));
            Assert.Equal(3, GameManager.instance.StandardLevels.Count);
            // The menu plays musics[1].
            Assert.Same(audioManager.instance.musics[1], audioManager.instance.musicSource.clip);
            Assert.True(audioManager.instance.musicSource.isPlaying);
            Assert.False(s.LoggedErrors);
        }

        [Fact]
        public void LaterStartReadsLevelsAndPlayerDataFromTheDataFolder()
        {
            var s = new Session();
            // The saved player data and a replaced level file with a single empty favourite must
            // both be read by the restart.
            GameManager.instance.LastLevelDone = 2;
            GameManager.instance.SavePlayerData();
            using (var file = File.Create(Path.Combine(s.Dir, "leveldata.dat")))
                new BinaryFormatter().Serialize(file, new LevelData { Levels = new List<Level> { new Level { isFavorite = true, leveldata = new List<TileAttr>() } } });

            new Session(s.Dir);
            Assert.Equal(2, GameManager.instance.LastLevelDone);
            Assert.Single(GameManager.instance.StandardLevels);
        }

        /// <summary>
        /// Each listed level's id, followed by "+" if its button can be pressed or "-" if it is
        /// locked.
        /// </summary>
        static string[] Listed() => Session.At("Canvas_Screen/OpenLevel_Screen/Levels").GetComponentsInChildren<LevelButton>().Select(b => b.id + (b.GetComponent<Button>().interactable ? "+" : "-")).ToArray();

        [Fact]
        public void LevelMenuListsFavouritesLockedPastTheNextAndAllLevelsOnlyInBuildMode()
        {
            var s = new Session();
            Assert.Equal("[menu] panel=OpenLevel_Screen", s.Run("click Canvas_Screen/DefaultScreen/Play"));
            // The play list shows favourites 1 and 2, with 2 locked until 1 is done. Outside build
            // mode, Alpha2 does not change the list.
            Assert.Equal(new[] { "1+", "2-" }, Listed());
            s.Run("key Alpha2");
            Assert.Equal(new[] { "1+", "2-" }, Listed());
            Assert.Equal("[menu] panel=DefaultScreen", s.Run("key Escape"));

            // Alpha4 makes the Build button appear. In that mode Alpha2 lists the non-favourite
            // level 3, and Alpha1 lists the favourites again.
            s.Run("key Alpha4");
            Assert.NotNull(Session.At("Canvas_Screen/DefaultScreen/Build"));
            s.Run("click Canvas_Screen/DefaultScreen/Play", "key Alpha2");
            Assert.Equal(new[] { "3+" }, Listed());
            s.Run("key Alpha1");
            Assert.Equal(new[] { "1+", "2-" }, Listed());
        }

        [Fact]
        public void OptionsSetVolumesAndGraphicsAndBackSavesThem()
        {
            var s = new Session();
            // The set command puts values into the sliders and the toggle, and these are applied
            // at once.
            s.Run("click Canvas_Screen/DefaultScreen/Options", "set Canvas_Screen/Options_Screen/Music 0.25",
                "set Canvas_Screen/Options_Screen/EFX 0.5", "set Canvas_Screen/Options_Screen/Graphics true");
            Assert.Equal(0.25f, audioManager.instance.musicSource.volume);
            Assert.Equal(0.5f, audioManager.instance.efxSource.volume);
            Assert.True(GameManager.instance.UsingBetterGraphics);
            Assert.True(Session.Find<PostProcessingBehaviour>().enabled);
            Assert.Equal("[menu] panel=DefaultScreen", s.Run("click Canvas_Screen/Options_Screen/Back"));

            // Reopening Options after a restart shows the values saved by Back.
            new Session(s.Dir).Run("click Canvas_Screen/DefaultScreen/Options");
            Assert.Equal(0.25f, Session.At("Canvas_Screen/Options_Screen/Music").GetComponent<Slider>().value);
            Assert.Equal(0.5f, Session.At("Canvas_Screen/Options_Screen/EFX").GetComponent<Slider>().value);
            Assert.True(Session.At("Canvas_Screen/Options_Screen/Graphics").GetComponent<Toggle>().isOn);
        }

        [Fact]
        public void ExitEndsTheHost()
        {
            var s = new Session();
            s.Run("click Canvas_Screen/DefaultScreen/Exit");
            // Exit sets the host's Quit flag.
            Assert.True(Host.Game.Quit);
        }
    }
}
