/*
 * Display title and icon for one wheel segment, read by the wheel refresh.
 */
namespace Casual
{
    public class TableItem
    {
        public string title { get; set; }
        public string icon { get; set; }
    }
    
    
}
