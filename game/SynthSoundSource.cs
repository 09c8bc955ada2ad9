/// <summary>
/// Volume settings for master, effects and music, with None as the zero default.
/// </summary>
public enum SynthSoundSource{
	None,
	MasterVolume,
	SFXVolume,
	MusicVolume
}
