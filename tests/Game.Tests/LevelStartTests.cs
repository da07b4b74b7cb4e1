using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

namespace Game.Tests
{
    /// <summary>Jobs 14, 15 and 17: a solo level starts; skipping the countdown sends the first wave, whose enemies walk to the nexus and lower its life.</summary>
    public class LevelStartTests : EngineTest
    {
        [Fact]
        public void FirstWaveReachesTheNexus()
        {
            StartGame();
            TRAP[] traps = { TRAP.WALLDAMAGE, TRAP.TURRET, TRAP.ELECTRICK, TRAP.ACID };
            for (int i = 0; i < 4; i++)
            {
                GameManager.Instance.TrapsPlayers[0, i] = traps[i];
            }
            SceneManager.LoadScene("_PTS");
            Engine.Step(5);
            Text nexusLife = GameObject.Find("TextLifeNexus").GetComponent<Text>();
            Assert.Equal("100 / 100", nexusLife.text);
            Assert.Equal("1/7", GameObject.Find("NbWaveIndex").GetComponent<Text>().text);

            Input.SetKey(KeyCode.N, true);
            Engine.Step();
            Input.SetKey(KeyCode.N, false);
            Assert.True(WaveManager.Instance.WaveInProgress);
            Engine.Step(1000);

            Assert.Equal(97, Object.FindObjectOfType<Nexus>().Life_Nexus);
            Assert.Equal("97 / 100", nexusLife.text);
            Assert.False(WaveManager.Instance.WaveInProgress);
            Assert.Equal("2/7", GameObject.Find("NbWaveIndex").GetComponent<Text>().text);
            Assert.Equal("3500", GameObject.Find("GoldJ1").GetComponent<Text>().text);
            Assert.Empty(Engine.Errors);
        }
    }
}
