// Stand-in for SHDocVw, Internet Explorer's COM interop: only the WebBrowser type that CreateIssueBrowser declares.
namespace SHDocVw
{
    public interface WebBrowser
    {
    }
}
