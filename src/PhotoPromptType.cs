/// <summary>
/// Photo source choice: camera, album, or both.
/// </summary>
public enum PhotoPromptType
{
	Camera,
	Album,
	CameraAndAlbum
}
