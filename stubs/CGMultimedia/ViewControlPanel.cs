// Stand-in for the product's CGMultimedia library, which is not available here: the view control
// panel layout that the client settings carry, in the plainest form the XML serializer takes.
namespace CGMultimedia
{
  public class ViewControlPanel
  {
  }
}
