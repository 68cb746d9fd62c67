/*
 * Checks the music and sound switches: the saved PlayerPrefs flag, which icon shows, and that
 * tracks stay silent while their switch is off. Playing looks in the screen dump for a "playing"
 * mark after the object path.
 */
using UnityEngine;
using Xunit;

// J18: the music and sound switches.
public class SoundTests
{
	static bool Playing(Game game, string path)
	{
		return game.Screen().Contains(path + ": playing");
	}

	[Fact]
	public void MusicSwitchSavesStopsAndSwitchesIcons()
	{
		var game = new Game();
		Assert.True(Playing(game, "Managers/music"));
		game.Do("tap music_off");
		// A saved 1 means music is off, and turning it back on saves 0.
		Assert.Equal(1, PlayerPrefs.GetInt("music"));
		Assert.False(Playing(game, "Managers/music"));
		Assert.False(game.Button("music_off").activeSelf);
		Assert.True(game.Button("music_on").activeSelf);
		game.scene.sound.PlayIngameMusic();
		game.scene.sound.swichSuperM(true);
		game.Wait(0.1f);
		// Match and super music requested while music is off must stay silent.
		Assert.False(Playing(game, "Managers/music/ingame"));
		Assert.False(Playing(game, "Managers/music/super"));

		game.Do("tap music_on");
		Assert.Equal(0, PlayerPrefs.GetInt("music"));
		game.scene.sound.PlayIngameMusic();
		game.scene.sound.swichSuperM(true);
		game.Wait(0.1f);
		Assert.True(Playing(game, "Managers/music/ingame"));
		Assert.True(Playing(game, "Managers/music/super"));
		// Match music takes over from the menu track, which stays stopped.
		Assert.False(Playing(game, "Managers/music"));
		// Music off while the match plays stops its tracks too.
		game.scene.sound.swichMusic(false);
		Assert.False(Playing(game, "Managers/music/ingame"));
		Assert.False(Playing(game, "Managers/music/super"));
	}

	[Fact]
	public void EffectsPlayOnlyWhileSoundIsOn()
	{
		var game = new Game();
		game.Do("tap sound_off");
		Assert.Equal(1, PlayerPrefs.GetInt("sound"));
		game.scene.sound.cheer();
		game.Wait(0.1f);
		Assert.False(Playing(game, "Managers/effects/cheer"));
		game.Do("tap sound_on");
		game.scene.sound.cheer();
		Assert.True(Playing(game, "Managers/effects/cheer"));

		// Starting with a saved music flag of 1 leaves the music silent and shows the on button.
		var later = new Game(new System.Collections.Generic.Dictionary<string, object> { { "Lauched", 1 }, { "music", 1 } });
		Assert.False(Playing(later, "Managers/music"));
		Assert.True(later.Button("music_on").activeSelf);
	}
}
