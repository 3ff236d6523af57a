// Stands in for Android: Android.App (activities and their attribute, the application, dialogs,
// alert dialogs and their builder).
using System;
using System.Collections.Generic;
using Android.Content;
using Android.Content.PM;
using Android.OS;
using Android.Views;
using Android.Widget;
using AndroidStandIn;

namespace Android.App
{
    public enum Result
    {
        Canceled = 0,
        Ok = -1,
        FirstUser = 1
    }

    [AttributeUsage(AttributeTargets.Class)]
    public sealed class ActivityAttribute : Attribute
    {
        public string Label { get; set; }
        public string Icon { get; set; }
        public string Theme { get; set; }
        public bool MainLauncher { get; set; }
        public bool NoHistory { get; set; }
        public bool HardwareAccelerated { get; set; }
        public ScreenOrientation ScreenOrientation { get; set; }
        public LaunchMode LaunchMode { get; set; }
        public ConfigChanges ConfigurationChanges { get; set; }
        public SoftInput WindowSoftInputMode { get; set; }
    }

    public class Application : Android.Content.Context
    {
        /// <summary>The application context of the running app.</summary>
        public static Android.Content.Context Context
        {
            get { return Device.Current.Aplicacao; }
        }
    }

    /// <summary>
    /// A screen of the app. Starts, finishes and results go through the device, which runs the
    /// lifecycle callbacks on its UI thread after the callback that asked for them.
    /// </summary>
    public class Activity : Android.Content.Context
    {
        internal enum Estados { Nova, Criada, Iniciada, Retomada, Pausada, Parada, Destruida }

        internal Estados Estado;
        internal bool Finalizando;
        internal Activity Chamador;
        internal int CodigoPedido = -1;
        internal Result CodigoResultado = Result.Canceled;
        internal Intent DadosResultado;
        internal readonly List<Action> ResultadosPendentes = new List<Action>();
        internal readonly List<Dialog> Dialogos = new List<Dialog>();
        internal readonly FrameLayout Conteudo;

        private readonly Window janela = new Window();

        public Activity()
        {
            Conteudo = new FrameLayout(this);
        }

        public Intent Intent { get; set; }

        public Window Window
        {
            get { return janela; }
        }

        public LayoutInflater LayoutInflater
        {
            get { return new LayoutInflater(this); }
        }

        public void SetContentView(int layoutResID)
        {
            Conteudo.RemoveAllViews();
            Conteudo.AddView(Device.Current.App.Inflar(layoutResID, this));
        }

        public T FindViewById<T>(int id) where T : View
        {
            return (T)FindViewById(id);
        }

        public View FindViewById(int id)
        {
            return Conteudo.FindViewById(id);
        }

        public override void StartActivity(Intent intent)
        {
            Device.Current.PedirInicio(intent, this, -1);
        }

        public void StartActivityForResult(Type activityType, int requestCode)
        {
            Device.Current.PedirInicio(new Intent(this, activityType), this, requestCode);
        }

        public void SetResult(Result resultCode)
        {
            SetResult(resultCode, null);
        }

        public void SetResult(Result resultCode, Intent data)
        {
            CodigoResultado = resultCode;
            DadosResultado = data;
        }

        public virtual void Finish()
        {
            Device.Current.PedirFim(this);
        }

        /// <summary>
        /// The nonRoot argument is ignored and true is always returned. Android returns false when
        /// nonRoot is false and the activity is not the root of its task.
        /// </summary>
        public bool MoveTaskToBack(bool nonRoot)
        {
            Device.Current.PedirParaTras();
            return true;
        }

        /// <summary>Runs at once on the UI thread, else is posted to it, as on Android.</summary>
        public void RunOnUiThread(Action action)
        {
            Device.Current.NaThreadUi(action);
        }

        protected virtual void OnCreate(Bundle savedInstanceState)
        {
        }

        protected virtual void OnStart()
        {
        }

        protected virtual void OnRestart()
        {
        }

        protected virtual void OnResume()
        {
        }

        protected virtual void OnPause()
        {
        }

        protected virtual void OnStop()
        {
        }

        protected virtual void OnDestroy()
        {
        }

        protected virtual void OnRestoreInstanceState(Bundle savedInstanceState)
        {
        }

        protected virtual void OnActivityResult(int requestCode, Result resultCode, Intent data)
        {
        }

        public virtual void OnWindowFocusChanged(bool hasFocus)
        {
        }

        public virtual void OnBackPressed()
        {
            Finish();
        }

        /// <summary>
        /// This call always passes a null bundle. Android does that only on a first start, not when
        /// an activity is recreated from saved state.
        /// </summary>
        internal void ChamarOnCreate() { OnCreate(null); }
        internal void ChamarOnStart() { OnStart(); }
        internal void ChamarOnRestart() { OnRestart(); }
        internal void ChamarOnResume() { OnResume(); }
        internal void ChamarOnPause() { OnPause(); }
        internal void ChamarOnStop() { OnStop(); }
        internal void ChamarOnDestroy() { OnDestroy(); }
        internal void ChamarOnActivityResult(int requestCode, Result resultCode, Intent data) { OnActivityResult(requestCode, resultCode, data); }
    }

    public class ListActivity : Activity
    {
    }

    /// <summary>A window over the activity that created it; shown on the screen while that activity is on top.</summary>
    public class Dialog : Java.Lang.Object
    {
        internal readonly Activity Dono;
        internal bool Criado;
        internal bool Mostrando;
        internal bool Cancelavel = true;
        internal FrameLayout Conteudo;

        public Dialog(Context context) : this(context, 0)
        {
        }

        /// <summary>
        /// The theme id is ignored here, unlike Android, which styles the dialog with it.
        /// </summary>
        public Dialog(Context context, int themeResId)
        {
            Context = context;
            Dono = context as Activity;
        }

        public Context Context { get; private set; }

        public bool IsShowing
        {
            get { return Mostrando; }
        }

        public event EventHandler CancelEvent;

        protected virtual void OnCreate(Bundle savedInstanceState)
        {
        }

        public void SetCancelable(bool flag)
        {
            Cancelavel = flag;
        }

        public void SetContentView(int layoutResID)
        {
            Conteudo = new FrameLayout(Context);
            Conteudo.AddView(Device.Current.App.Inflar(layoutResID, Context));
        }

        public T FindViewById<T>(int id) where T : View
        {
            return (T)FindViewById(id);
        }

        public View FindViewById(int id)
        {
            return Conteudo == null ? null : Conteudo.FindViewById(id);
        }

        /// <summary>The first Show runs OnCreate; Android refuses a dialog over an activity that is gone.</summary>
        public virtual void Show()
        {
            if (Dono == null || Dono.Estado == Activity.Estados.Destruida || Dono.Finalizando)
                throw new WindowManagerBadTokenException("Unable to add window -- token is not valid; is your activity running?");
            if (!Criado)
            {
                Criado = true;
                OnCreate(null);
            }
            if (!Mostrando)
            {
                Mostrando = true;
                Device.Current.MostrarDialogo(this);
            }
        }

        public virtual void Dismiss()
        {
            if (Mostrando)
            {
                Mostrando = false;
                Device.Current.FecharDialogo(this);
            }
        }

        /// <summary>The cancel listener runs after this call, posted, as Android sends it as a message.</summary>
        public void Cancel()
        {
            // Android's Dialog.cancel sends the cancel message even when the dialog is not
            // showing, but here the listener is posted only while it is showing.
            if (Mostrando && CancelEvent != null)
            {
                var handler = CancelEvent;
                Device.Current.Postar(() => handler(this, EventArgs.Empty));
            }
            Dismiss();
        }
    }

    public class AlertDialog : Dialog
    {
        internal const int Positivo = -1;
        internal const int Negativo = -2;
        internal const int Neutro = -3;

        internal string Titulo;
        internal string Mensagem;
        internal readonly SortedDictionary<int, Tuple<string, EventHandler<DialogClickEventArgs>>> Botoes = new SortedDictionary<int, Tuple<string, EventHandler<DialogClickEventArgs>>>();

        private AlertDialog(Context context) : base(context)
        {
        }

        /// <summary>A button runs its handler, then the dialog closes.</summary>
        internal void Clicar(int which)
        {
            // Android delivers the click and the dismiss as posted messages, but here the handler
            // runs at once inside this call, before the dialog closes.
            var handler = Botoes[which].Item2;
            if (handler != null)
                handler(this, new DialogClickEventArgs(which));
            Dismiss();
        }

        public class Builder : Java.Lang.Object
        {
            private readonly Context context;
            private string titulo;
            private string mensagem;
            private bool cancelavel = true;
            private readonly SortedDictionary<int, Tuple<string, EventHandler<DialogClickEventArgs>>> botoes = new SortedDictionary<int, Tuple<string, EventHandler<DialogClickEventArgs>>>();

            public Builder(Context context)
            {
                this.context = context;
            }

            private static string Texto(int resId)
            {
                return Device.Current.App.Texto(resId);
            }

            public Builder SetTitle(string title)
            {
                titulo = title;
                return this;
            }

            public Builder SetTitle(int titleId)
            {
                return SetTitle(Texto(titleId));
            }

            public Builder SetMessage(string message)
            {
                mensagem = message;
                return this;
            }

            public Builder SetMessage(int messageId)
            {
                return SetMessage(Texto(messageId));
            }

            public Builder SetIcon(int iconId)
            {
                // The icon id is dropped, so dialogs built here have no icon, unlike Android,
                // which shows it beside the title.
                return this;
            }

            public Builder SetCancelable(bool cancelable)
            {
                cancelavel = cancelable;
                return this;
            }

            public Builder SetPositiveButton(string text, EventHandler<DialogClickEventArgs> handler)
            {
                botoes[Positivo] = Tuple.Create(text, handler);
                return this;
            }

            public Builder SetPositiveButton(int textId, EventHandler<DialogClickEventArgs> handler)
            {
                return SetPositiveButton(Texto(textId), handler);
            }

            public Builder SetNegativeButton(string text, EventHandler<DialogClickEventArgs> handler)
            {
                botoes[Negativo] = Tuple.Create(text, handler);
                return this;
            }

            public Builder SetNegativeButton(int textId, EventHandler<DialogClickEventArgs> handler)
            {
                return SetNegativeButton(Texto(textId), handler);
            }

            public Builder SetNeutralButton(string text, EventHandler<DialogClickEventArgs> handler)
            {
                botoes[Neutro] = Tuple.Create(text, handler);
                return this;
            }

            public Builder SetNeutralButton(int textId, EventHandler<DialogClickEventArgs> handler)
            {
                return SetNeutralButton(Texto(textId), handler);
            }

            public AlertDialog Create()
            {
                var dialogo = new AlertDialog(context) { Titulo = titulo, Mensagem = mensagem };
                dialogo.SetCancelable(cancelavel);
                foreach (var botao in botoes)
                    dialogo.Botoes[botao.Key] = botao.Value;
                return dialogo;
            }

            public AlertDialog Show()
            {
                var dialogo = Create();
                dialogo.Show();
                return dialogo;
            }
        }
    }
}
