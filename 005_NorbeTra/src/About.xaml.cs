using System.Windows;

namespace NorbeTra
{
  public partial class About : Window
  {
    public About()
    {
      InitializeComponent();
    }
  }
}
