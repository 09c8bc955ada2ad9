/*
 * Starts the game with its web requests sent to a local news server through the http_proxy
 * variable. It then checks the main menu page, the request for news, that the black screen has
 * faded away and that the first music clip is playing.
 */
using System;
using UnityEngine;
using Xunit;

public class BootTests
{
	[Fact]
	public void BootOpensTheMainMenuPlaysMusicFadesInAndAsksForNews()
	{
		using (NewsServer news = new NewsServer(0, ""))
		{
			news.Start();
			Environment.SetEnvironmentVariable("http_proxy", "http://127.0.0.1:" + news.Port);
			try
			{
				Play.Start();
				Play.Do("wait 1");
			}
			finally
			{
				// Cleared in finally, so a failed start never leaves later tests sending requests
				// to this server after it is disposed.
				Environment.SetEnvironmentVariable("http_proxy", null);
			}
			var screen = Play.Do("look");
			Assert.Equal("Page: Main Menu", screen[0]);
			Assert.NotNull(Play.Line(screen, "Title: "));
			Assert.NotNull(Play.Line(screen, "Best Score: 0"));
			Assert.NotNull(Play.Line(screen, "Rank: Airman"));
			Assert.NotNull(Play.Line(screen, "Ad banner: top center"));
			Assert.Contains(news.Requests, r => r.Contains("news.php?job=any"));
			Assert.False(AirFoxUIMenu.main.BlackScreen.gameObject.active);
			Assert.Contains(UnityEngine.Object.FindObjectsOfType(typeof(AudioSource)),
				s => ((AudioSource)s).isPlaying && ((AudioSource)s).clip == SoundManager.main.MusicSounds[0]);
		}
	}
}
