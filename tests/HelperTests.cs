/*
 * Checks two play helpers on their own: which colour lights the start pad's double shows on the
 * first default level, and that the explosion effect object removes itself once its particles have
 * run.
 */
using cubo;
using UnityEngine;
using Xunit;

namespace Tests
{
    public class HelperTests
    {
        [Fact]
        public void StartPadsDoubleLightsTheColoursTheLevelAlreadyGives()
        {
            var s = new Session();
            s.Run("click Canvas_Screen/DefaultScreen/Play", "click Canvas_Screen/OpenLevel_Screen/Levels/1", "wait 1.5");
            // On level 1 the double's red light is off and the other five are on.
            Transform twin = Session.Find<startplayer>()._playerDouble.transform;
            Assert.False(twin.Find("red").gameObject.activeSelf);
            Assert.All(new[] { "blue", "green", "pink", "orange", "yellow" }, c => Assert.True(twin.Find(c).gameObject.activeSelf));
        }

        [Fact]
        public void ExplosionEffectRemovesItselfWhenItsParticlesEnd()
        {
            // A favourite level with a start at 2,2 and spikes at 3,2; rolling right onto the
            // spikes creates "fx".
            var s = Session.WithLevels("1;2,2:startplayer:O:0;3,2:espinhos:O:0");
            s.PlayLevel(1);
            s.Run("key RightArrow", "wait 0.5");
            Assert.NotNull(GameObject.Find("fx"));
            s.Run("wait 1");
            Assert.Null(GameObject.Find("fx"));
        }
    }
}
