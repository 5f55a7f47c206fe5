/// <summary>
/// An AbstractModule subclass that declares no members of its own.
/// </summary>
public class NewCheevosModule : AbstractModule {

}
