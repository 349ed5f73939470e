/// <summary>
/// Two capture modes, numbered 0 for thumbnail and 1 for full-size photo.
/// </summary>
public enum AN_CameraCaptureType {
	Thumbnail = 0,
	FullSizePhoto = 1
}
