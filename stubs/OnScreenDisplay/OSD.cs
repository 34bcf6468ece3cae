// Stand-in for the on-screen-display component that shows the hotkey indicators (the Fast Switch
// page's OSD switch turns it on and off). This stand-in keeps whether it runs; there is no
// indicator window to show here.
namespace OnScreenDisplay
{
    public class OSD
    {
        public bool IsRunning { get; private set; }

        public void Start()
        {
            IsRunning = true;
        }

        public void Stop()
        {
            IsRunning = false;
        }
    }
}
