/*
 * Windows Forms button that carries one value of any type in its Data property.
 */
namespace SundayWorship.WindowsUI.CustomControls
{
    using System.Windows.Forms;

    internal sealed class ButtonWithData<T> : Button
    {
        public T Data { get; set; }
    }
}
