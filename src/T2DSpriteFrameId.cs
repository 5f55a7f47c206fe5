/// <summary>
/// Names for T2DSpriteFrames ids by what a button does.
/// </summary>
public static class T2DSpriteFrameId
{
	public const int SHOW_LOGO = T2DSpriteFrames.MenuLogo;
	public const int PAUSE = T2DSpriteFrames.PauseMiniButton;
	public const int PLAY = T2DSpriteFrames.ResumeButton;
	public const int RESTART = T2DSpriteFrames.RestartButton;
	public const int MENU = T2DSpriteFrames.QuitButton;
	public const int AUDIO_ON = T2DSpriteFrames.ButtonSoundOn;
	public const int AUDIO_OFF = T2DSpriteFrames.ButtonSoundOff;
}
