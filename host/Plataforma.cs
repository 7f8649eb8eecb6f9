// Stand-in for the phone platform (the Android or iOS head that calls LoadApplication(new App())), which cannot run
// here: the main thread and its loop, Device's services and timers, the alerts and action sheets the pages raise,
// and the pages' appearing as the navigation changes. Nothing is drawn.
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Security.Cryptography;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using Xamarin.Forms;
using Xamarin.Forms.Internals;

namespace MELROREX.Host
{
    public class Plataforma : SynchronizationContext, IPlatformServices
    {
        readonly BlockingCollection<Action> fila = new BlockingCollection<Action>();
        readonly List<Timer> timers = new List<Timer>();
        readonly Thread principal = Thread.CurrentThread;
        int pendentes;

        /// <summary>
        /// Alerts (AlertArguments) and action sheets (ActionSheetArguments) awaiting the user's answer.
        /// </summary>
        public List<object> Dialogos { get; } = new List<object>();

        public Plataforma()
        {
            SetSynchronizationContext(this);
            Device.PlatformServices = this;
            Device.Info = new Tela();
            DependencyService.RegisterSingleton<ISystemResourcesProvider>(new RecursosDoSistema());
            MessagingCenter.Subscribe<Page, AlertArguments>(this, Page.AlertSignalName, (p, a) => Mostrar(a));
            MessagingCenter.Subscribe<Page, ActionSheetArguments>(this, Page.ActionSheetSignalName, (p, a) => Mostrar(a));
        }

        void Mostrar(object dialogo)
        {
            if (Device.PlatformServices == this)
                Dialogos.Add(dialogo);
        }

        /// <summary>
        /// Shows the app's main page, as the phone does once the app is loaded, and starts the app.
        /// </summary>
        public void Carregar(Application app)
        {
            var navegacao = (NavigationPage)app.MainPage;
            navegacao.Pushed += (s, e) => Trocar(navegacao.Navigation.NavigationStack[navegacao.Navigation.NavigationStack.Count - 2], e.Page);
            navegacao.Popped += (s, e) => Trocar(e.Page, navegacao.CurrentPage);
            ((IVisualElementController)navegacao).IsPlatformEnabled = true;
            Rodar(() =>
            {
                Trocar(null, navegacao.CurrentPage);
                app.SendStart();
            });
        }

        /// <summary>
        /// Draws the page that comes on the screen, which lets it show dialogs, and tells both pages.
        /// </summary>
        static void Trocar(Page saindo, Page entrando)
        {
            saindo?.SendDisappearing();
            ((IVisualElementController)entrando).IsPlatformEnabled = true;
            entrando.SendAppearing();
        }

        /// <summary>
        /// Does a user's action on the main thread, then runs the loop until the work it started has finished or
        /// waits on the user's answer to a dialog.
        /// </summary>
        public void Rodar(Action acao)
        {
            SetSynchronizationContext(this);
            OperationStarted();
            try
            {
                acao();
            }
            finally
            {
                OperationCompleted();
            }

            var limite = DateTime.Now.AddSeconds(60);
            while (fila.Count > 0 || (pendentes > 0 && Dialogos.Count == 0))
            {
                if (fila.TryTake(out var proxima, 100))
                    proxima();
                else if (DateTime.Now > limite)
                    throw new TimeoutException("O aplicativo não terminou o que começou em 60 s.");
            }
        }

        public override void Post(SendOrPostCallback d, object state) => fila.Add(() => d(state));

        public override void OperationStarted() => Interlocked.Increment(ref pendentes);

        public override void OperationCompleted() => Interlocked.Decrement(ref pendentes);

        public override SynchronizationContext CreateCopy() => this;

        public bool IsInvokeRequired => Thread.CurrentThread != principal;

        public string RuntimePlatform => Device.Android;

        public OSAppTheme RequestedTheme => OSAppTheme.Light;

        public void BeginInvokeOnMainThread(Action action) => fila.Add(action);

        public void StartTimer(TimeSpan interval, Func<bool> callback)
        {
            Timer timer = null;
            timer = new Timer(_ => fila.Add(() =>
            {
                if (!callback())
                    timer.Dispose();
            }), null, interval, interval);
            timers.Add(timer);
        }

        public Assembly[] GetAssemblies() => AppDomain.CurrentDomain.GetAssemblies();

        public string GetHash(string input) => GetMD5Hash(input);

        public string GetMD5Hash(string input) => Convert.ToHexString(MD5.HashData(Encoding.UTF8.GetBytes(input)));

        public double GetNamedSize(NamedSize size, Type targetElementType, bool useOldSizes)
        {
            switch (size)
            {
                case NamedSize.Micro: return 10;
                case NamedSize.Small: return 12;
                case NamedSize.Medium: return 17;
                case NamedSize.Large: return 22;
                default: return 14;
            }
        }

        public Color GetNamedColor(string name) => Color.Default;

        public SizeRequest GetNativeSize(VisualElement view, double widthConstraint, double heightConstraint) => new SizeRequest();

        public Ticker CreateTicker() => throw new NotSupportedException("Sem animações no console.");

        public Task<Stream> GetStreamAsync(Uri uri, CancellationToken cancellationToken) => throw new NotSupportedException("Sem renderizador de imagens no console.");

        public IIsolatedStorageFile GetUserStoreForApplication() => new Armazenamento();

        public void OpenUriAction(Uri uri) => throw new NotSupportedException("Sem navegador no console.");

        public void QuitApplication() => throw new NotSupportedException("O console sai com o comando sair.");

        class Tela : DeviceInfo
        {
            public override Size PixelScreenSize => new Size(1080, 1920);

            public override Size ScaledScreenSize => new Size(360, 640);

            public override double ScalingFactor => 3;
        }

        /// <summary>
        /// The app's own storage: the folder melrorex-host in the system's temp folder.
        /// </summary>
        class Armazenamento : IIsolatedStorageFile
        {
            readonly string raiz = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), "melrorex-host")).FullName;

            public Task CreateDirectoryAsync(string path) => Task.FromResult(Directory.CreateDirectory(Path.Combine(raiz, path)));

            public Task<bool> GetDirectoryExistsAsync(string path) => Task.FromResult(Directory.Exists(Path.Combine(raiz, path)));

            public Task<bool> GetFileExistsAsync(string path) => Task.FromResult(File.Exists(Path.Combine(raiz, path)));

            public Task<DateTimeOffset> GetLastWriteTimeAsync(string path) => Task.FromResult(new DateTimeOffset(File.GetLastWriteTime(Path.Combine(raiz, path))));

            public Task<Stream> OpenFileAsync(string path, FileMode mode, FileAccess access) => OpenFileAsync(path, mode, access, FileShare.Read);

            public Task<Stream> OpenFileAsync(string path, FileMode mode, FileAccess access, FileShare share) => Task.FromResult<Stream>(new FileStream(Path.Combine(raiz, path), mode, access, share));
        }

        class RecursosDoSistema : ISystemResourcesProvider
        {
            public IResourceDictionary GetSystemResources() => new ResourceDictionary();
        }
    }
}
