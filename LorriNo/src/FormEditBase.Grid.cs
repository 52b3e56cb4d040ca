/*
 * Gives a DevExpress grid a light background with theme-tinted text; derived edit forms can
 * override the method to restyle it.
 */
using System.Drawing;

namespace LorriNo
{
    public partial class FormEditBase
    {
        /// <summary>
        /// 改变GridControl皮肤
        /// </summary>
        /// <param name="gridControl">数据列表控件</param>
        protected virtual void ChangeGridControlSkin(DevExpress.XtraGrid.GridControl gridControl)
        {
            // A null grid is ignored rather than throwing.
            if (gridControl == null)
            {
                return;
            }

            gridControl.BackColor = Color.WhiteSmoke;
            gridControl.ForeColor = ThemeColors.Light;
        }
    }
}
