// Stand-in for Plugin.LatestVersion (package Xam.Plugin.LatestVersion), which no registry reachable here serves:
// the app store's version lookup. There is no store here, so the lookup fails as it does for an app that the
// store does not list. Only a test's own call puts in another answer.
using System;
using System.Threading.Tasks;

namespace Plugin.LatestVersion
{
    public static class CrossLatestVersion
    {
        public static LatestVersionImplementation Current { get; } = new LatestVersionImplementation();
    }

    public class LatestVersionImplementation
    {
        /// <summary>
        /// The store's answer: null while there is no store.
        /// </summary>
        public bool? UsandoUltimaVersao { get; set; }

        /// <summary>
        /// How many times the app opened its page in the store.
        /// </summary>
        public int LojaAberta { get; private set; }

        public Task<bool> IsUsingLatestVersion()
        {
            if (UsandoUltimaVersao == null)
                return Task.FromException<bool>(new InvalidOperationException("Aplicativo não encontrado na loja."));

            return Task.FromResult(UsandoUltimaVersao.Value);
        }

        public Task OpenAppInStore()
        {
            LojaAberta++;
            return Task.CompletedTask;
        }
    }
}
