/// <summary>
/// The sounds the cloud save code can ask for through PlaySound.
/// </summary>
public enum SoundType {
	CloudSaveConflict
}
