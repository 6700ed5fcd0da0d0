/*
 * Notifications: a player who has paid nothing is registered with the push service when the main menu
 * comes; sending the app to the background schedules the four reminders and keeps their ids, coming
 * back cancels them, and the next pause schedules them anew.
 */
using System.IO;
using System.Linq;
using Tests.Start;
using UnityEngine;
using Xunit;

namespace Tests.Services
{
    public class NotificationJobTests
    {
        private static int[] Reminders()
        {
            HeadSoccerConfig config = Blackboard.Instance.config;
            return new[] { config.FirstNotification, config.SecondNotification, config.ThirdNotification, config.FourthNotification };
        }

        [Fact]
        public void APauseSchedulesTheRemindersAndTheUnpaidPlayerIsRegisteredForPush()
        {
            StartWorld.StartAtMain();
            Assert.True(Blackboard.Instance.user.RegisteredInElmeNexPushService);
            Assert.All(Reminders(), id => Assert.Equal(-1, id));

            StringWriter log = new StringWriter();
            TextWriter console = System.Console.Out;
            System.Console.SetOut(log);
            try
            {
                Host.Pause(true);
                Host.Pause(false);
            }
            finally
            {
                System.Console.SetOut(console);
            }
            int[] first = Reminders();
            Assert.Equal(4, first.Distinct().Count(id => id != -1));
            Assert.Equal(4, log.ToString().Split('\n').Count(line => line.Contains("notification") && line.Contains(Application.productName + ": ")));

            Host.Pause(true);
            Assert.Empty(Reminders().Intersect(first));
        }
    }
}
