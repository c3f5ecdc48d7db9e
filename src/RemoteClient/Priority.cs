/*
 * Plain holder for a priority's name and description.
 */
namespace outlook2jira.RemoteClient {
  public class Priority {
    public string Name { get; set; }
    public string Description { get; set; } 
  }
}
