/*
 * Shows a XAML page whose bindings read from the Filiado passed to its constructor.
 */
using MELROREX.Models;
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace MELROREX.Views
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class Carteirinha : ContentPage
	{
		public Carteirinha (Filiado filiado)
		{
			InitializeComponent ();

			// With a null Filiado, the page's binding context is left unchanged.
			if(filiado != null)
			{
				this.BindingContext = filiado;
			}
		}

		private void OnClicked(object sender, EventArgs e)
		{
			
		}
	}
}
