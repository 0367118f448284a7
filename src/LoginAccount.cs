/// <summary>
/// Stored credentials and display name for one login account.
/// </summary>
public class LoginAccount
{
  public string Sid { get; set; }
  public string Account { get; set; }
  public string Password { get; set; }
  public string ShowName { get; set; }
}
