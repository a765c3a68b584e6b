/// <summary>
/// An internal class with no members, carrying no data or behavior.
/// </summary>
internal class ServiceStatus
{
}
