/// <summary>
/// An entity that can be told to destroy itself.
/// </summary>
public interface T2DEntity
{
	void destroy();
}
