/// <summary>
/// Формат запроса
/// </summary>
public enum RequestFormat
{
    XML,
    JSON
}
