/// <summary>
/// Base of the controls that stand between the game and the device or its SDKs: one instance each.
/// </summary>
public class ControlsBase<T> : Util.Singleton<T> where T : class, new() {
}
