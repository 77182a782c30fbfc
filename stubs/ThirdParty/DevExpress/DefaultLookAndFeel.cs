// Stand-in for DevExpress.LookAndFeel.DefaultLookAndFeel (DevExpress WinForms, not served here).
// Only what 003 calls: the component created with the form's container and its
// LookAndFeel.SkinName, which it keeps.
using System.ComponentModel;

namespace DevExpress.LookAndFeel
{
    public class DefaultLookAndFeel : Component
    {
        private readonly UserLookAndFeel lookAndFeel = new UserLookAndFeel();

        public DefaultLookAndFeel(IContainer container)
        {
            container.Add(this);
        }

        public UserLookAndFeel LookAndFeel
        {
            get { return lookAndFeel; }
        }
    }

    public class UserLookAndFeel
    {
        public string SkinName { get; set; }
    }
}
