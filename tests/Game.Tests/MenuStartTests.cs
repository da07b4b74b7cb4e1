using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Game.Tests
{
    /// <summary>Job 1 and 3: the game starts on the title page; any key leaves it for ChooseTuto on a first start.</summary>
    public class MenuStartTests : EngineTest
    {
        [Fact]
        public void AnyKeyOnTheTitleShowsChooseTuto()
        {
            Example.Scenes.SetDataPath(Application.dataPath);
            Example.Scenes.Register();
            Engine.LoadFirstScene();
            Engine.Step(2);
            Assert.NotNull(GameObject.Find("SplashScreen(Clone)"));

            Input.SetKey(KeyCode.Space, true);
            Engine.Step();
            Input.SetKey(KeyCode.Space, false);
            Engine.Step(60);

            Assert.Null(GameObject.Find("SplashScreen(Clone)"));
            Assert.NotNull(GameObject.Find("ChooseTuto(Clone)"));
            Assert.Equal(1f, GameObject.Find("Question").GetComponent<Text>().color.a);
            Assert.Empty(Engine.Errors);
        }
    }
}
