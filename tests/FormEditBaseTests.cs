/*
 * Checks the theming that FormEditBase applies when a derived form is shown. The test builds a
 * tree of standard, DotNetBar and grid controls and shows the form. It then asserts the icon,
 * colours, generated button images and backgrounds that the form received. Afterwards it calls the
 * static button skinner on a zero-sized button and re-skins an already themed subtree through a
 * subclass hook. The form is closed in a finally block, so a failed assertion does not leave the
 * window open for later tests.
 */
using System.Drawing;
using System.Windows.Forms;
using DevComponents.DotNetBar;
using LorriNo;
using Xunit;

namespace OBMEVAN.Tests
{
    public class FormEditBaseTests
    {
        /// <summary>
        /// EditForm only exposes the protected ChangeSkin method, so that the last step can re-skin
        /// a single subtree.
        /// </summary>
        private class EditForm : FormEditBase
        {
            public void Skin(Control ctrl) { ChangeSkin(ctrl); }
        }

        [Fact]
        public void LoadThemesTheFormAndItsNestedControls()
        {
            EditForm form = new EditForm();
            Icon defaultIcon = form.Icon;
            LinkLabel link = new LinkLabel { Text = "link" };
            Panel panel = new Panel();
            GroupBox group = new GroupBox();
            // Nested has text but no image, while withImage below already has one. The assertions
            // show that only the first gets a generated image and loses its text.
            ButtonX nested = new ButtonX { Text = "Open", Size = new Size(80, 25) };
            Bitmap own = new Bitmap(4, 4);
            ButtonX withImage = new ButtonX { Text = "Keep", Image = own, Size = new Size(80, 25) };
            DevComponents.DotNetBar.TabControl tabs = new DevComponents.DotNetBar.TabControl();
            TabControlPanel tabPanel = new TabControlPanel();
            PanelEx panelEx = new PanelEx();
            DevExpress.XtraGrid.GridControl grid = new DevExpress.XtraGrid.GridControl();
            // The button sits inside a group box inside a panel, so the assertions on it prove
            // that skinning reaches two levels below the form.
            group.Controls.Add(nested);
            panel.Controls.Add(group);
            tabs.Controls.Add(tabPanel);
            form.Controls.AddRange(new Control[] { link, panel, withImage, tabs, panelEx, grid });
            // Every theming assertion below runs after Show. Nothing before this line is expected
            // to be themed.
            form.Show();
            try
            {
                Assert.NotSame(defaultIcon, form.Icon);
                // The resource icon is checked by size only. Together with NotSame above, this
                // shows the default icon was replaced.
                Assert.Equal(Resource.ico.Size, form.Icon.Size);
                Assert.Equal(ThemeColors.Theme, link.ForeColor);
                Assert.Equal(Color.Transparent, panel.BackColor);
                Assert.Equal(Color.Transparent, group.BackColor);
                Assert.NotNull(nested.Image);
                Assert.NotNull(nested.HoverImage);
                Assert.Same(nested.HoverImage, nested.PressedImage);
                Assert.Equal(string.Empty, nested.Text);
                // Pixel (1,1) lies inside the generated 80x25 image and is expected to carry the
                // theme colour.
                Assert.Equal(ThemeColors.Theme, ((Bitmap)nested.Image).GetPixel(1, 1));
                // A button that already has an image keeps the same image object and its text.
                Assert.Same(own, withImage.Image);
                Assert.Equal("Keep", withImage.Text);
                Assert.Equal(ThemeColors.LightLight, tabs.ColorScheme.TabItemSelectedBackground);
                Assert.Equal(ThemeColors.Theme, tabs.ColorScheme.TabItemHotBorder);
                Assert.Equal(Color.WhiteSmoke, tabPanel.Style.BackColor1.Color);
                Assert.Equal(ThemeColors.Light, panelEx.Style.BorderColor.Color);
                Assert.Equal(Color.WhiteSmoke, grid.BackColor);

                // A 0x0 button is expected to stay without an image and keep its text when skinned
                // directly.
                ButtonX empty = new ButtonX { Text = "Zero", Size = new Size(0, 0) };
                FormEditBase.ChangeButtonXSkin(empty);
                Assert.Null(empty.Image);
                Assert.Equal("Zero", empty.Text);

                // A second skinning pass over the panel must leave the earlier generated image
                // object in place rather than replace it.
                Image painted = nested.Image;
                form.Skin(panel);
                Assert.Same(painted, nested.Image);
            }
            finally
            {
                form.Close();
            }
        }
    }
}
