/// <summary>
/// Declares the type only; it has no members.
/// </summary>
public class AccessoryCatalog
{

  
}
