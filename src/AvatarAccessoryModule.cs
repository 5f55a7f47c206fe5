/// <summary>
/// Declares no members; its behaviour is entirely inherited from AbstractModule.
/// </summary>
public class AvatarAccessoryModule : AbstractModule
{
}
