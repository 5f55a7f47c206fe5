/// <summary>
/// Adds no members of its own to AbstractModule, so it behaves exactly as its base class does.
/// </summary>
public class TuokioMenuModule : AbstractModule
{
}
