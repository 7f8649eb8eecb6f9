// Stand-in for Acr.UserDialogs, which no registry reachable here serves: no dialog is drawn here; the loading
// dialog is the title that the host shows while it is up.
namespace Acr.UserDialogs
{
    public class UserDialogs
    {
        public static UserDialogs Instance { get; } = new UserDialogs();

        /// <summary>
        /// The title of the loading dialog while it is up, else null.
        /// </summary>
        public string Carregando { get; private set; }

        public void ShowLoading(string title)
        {
            Carregando = title;
        }

        public void HideLoading()
        {
            Carregando = null;
        }
    }
}
