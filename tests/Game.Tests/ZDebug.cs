using System;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using Xunit.Abstractions;

namespace Game.Tests
{
    public class ZDebug : EngineTest
    {
        private readonly ITestOutputHelper o;
        public ZDebug(ITestOutputHelper o) { this.o = o; }

        [Fact]
        public void Multi()
        {
            StartGame();
            Input.SetJoystickNames("a", "b");
            Engine.LoadFirstScene();
            Engine.Step(2);
            Example.Program.Run("key Space"); Engine.Step(60);
            Example.Program.Click("No"); Engine.Step(80);
            Example.Program.Click("Multi"); Engine.Step(80);
            o.WriteLine(Example.Program.Screen());
            Example.Program.Run("key Return"); Engine.Step(2);
            o.WriteLine("r1 " + GameObject.Find("Ready1Check").GetComponent<Image>().enabled);
            o.WriteLine("cut " + InputManager.Instance.GetCutInput());
            Example.Program.Run("button j2A"); Engine.Step(2);
            o.WriteLine("r2 " + GameObject.Find("Ready2Check").GetComponent<Image>().enabled);
            Engine.Step(80);
            o.WriteLine(Example.Program.Screen());
            o.WriteLine(string.Join("\n", Engine.Errors.Select(e => e.ToString())));
        }
    }
}
