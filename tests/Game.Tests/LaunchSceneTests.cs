/*
 * Drives the launch scene's invitation check against a local server on a free port. An empty code,
 * a code the server refuses, and an address with no listener each leave their own error text, and
 * the scene stays enabled afterwards.
 */
using System.Linq;
using System.Net;
using System.Threading;
using Assets.Scripts.Model.Logic;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Game.Tests
{
    public class LaunchSceneTests
    {
        [Fact]
        public void InvitationCheckRefusesEmptyWrongAndUnreachable()
        {
            TestGame.Start();
            int port = TestGame.FreePort();
            HttpListener listener = SerialServer.Program.Start("127.0.0.1:" + port);
            Thread server = new Thread(() => SerialServer.Program.Serve(listener));
            // A background thread does not keep the test process alive after the test ends.
            server.IsBackground = true;
            server.Start();
            // The shipped address is kept here so it can be put back at the end.
            string shipped = LConfig.GetValue("ServerAddress");
            LConfig.ConfigList.First(c => c.Key == "ServerAddress").Value = "127.0.0.1:" + port;

            GameObject scene = new GameObject("Launch");
            LaunchScene launch = scene.AddComponent<LaunchScene>();
            launch.ErrMsg = new GameObject("ErrMsg").AddComponent<Text>();
            launch.BtnCheck = new GameObject("BtnCheck").AddComponent<Button>();
            launch.IptYQCode = new GameObject("IptYQCode").AddComponent<InputField>();
            TestGame.Run(0.1f);

            UnityHost.Click(launch.BtnCheck.gameObject);
            TestGame.Run(0.5f);
            Assert.Equal("请输入邀请码！", launch.ErrMsg.text);

            launch.IptYQCode.text = "ABCD-1234";
            UnityHost.Click(launch.BtnCheck.gameObject);
            // The server's reply takes several frames, so the test runs until the text matches; on
            // failure, the text actually shown is reported.
            Assert.True(TestGame.RunUntil(() => launch.ErrMsg.text == "邀请码不正确!"), launch.ErrMsg.text);

            // A second free port has nothing listening on it, so the check's request fails.
            LConfig.ConfigList.First(c => c.Key == "ServerAddress").Value = "127.0.0.1:" + TestGame.FreePort();
            UnityHost.Click(launch.BtnCheck.gameObject);
            Assert.True(TestGame.RunUntil(() => launch.ErrMsg.text == "网络错误，请检查网络!"), launch.ErrMsg.text);
            Assert.True(launch.enabled);
            LConfig.ConfigList.First(c => c.Key == "ServerAddress").Value = shipped;
        }
    }
}
