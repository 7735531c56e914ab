/// <summary>
/// Gives each controller class its lazily created single instance through Util.Singleton.
/// </summary>
public class ControlsBase<T> : Util.Singleton<T> where T : new()
{
}
