// Stands in for the phone: the device that runs the app. It owns the UI thread (a message queue
// with a SynchronizationContext that posts to it), the activity stack and its lifecycle, the
// dialogs, the data folder, and the wait until the app has settled after each command.
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.ExceptionServices;
using System.Threading;
using Android.App;
using Android.Content;
using Android.Content.PM;

namespace AndroidStandIn
{
    public class DeviceOptions
    {
        /// <summary>Path to Metro.dll; its folder holds Properties/, Resources/ and Assets/.</summary>
        public string AppAssembly;
        /// <summary>false: a phone (normal screen); true: a tablet (xlarge screen).</summary>
        public bool Tablet;
        /// <summary>"pt" or "en".</summary>
        public string Language = "pt";
        public bool Offline;
        public List<string> InstalledPackages = new List<string>();
        /// <summary>Shared preferences and databases; kept between runs, created if missing.</summary>
        public string DataFolder;

        public static string DefaultDataFolder
        {
            get { return Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.UserProfile), ".android-standin", "data"); }
        }
    }

    public sealed class Device : IDisposable
    {
        private const int QUIETO_MS = 300;
        private const int BLOQUEADO_MS = 1500;
        private const int LIMITE_MS = 40000;

        private static Device atual;

        private readonly object trava = new object();
        private readonly Queue<Action> fila = new Queue<Action>();
        private bool executando;
        private bool encerrado;
        private bool dialogoNoTopo;
        private Thread threadUi;
        private AsyncLocal<object> rastreio;
        private readonly HashSet<Thread> trabalhos = new HashSet<Thread>();

        private readonly List<Activity> pilha = new List<Activity>();
        private readonly List<Transicao> transicoes = new List<Transicao>();
        private bool transicoesAgendadas;
        private bool paraTras;

        private readonly List<string> eventos = new List<string>();
        private int eventosMostrados;
        private readonly Dictionary<string, Preferencias> preferencias = new Dictionary<string, Preferencias>();
        private UnhandledExceptionEventHandler tratador;

        private class Transicao
        {
            public Intent Intent;
            public Activity Origem;
            public int Codigo = -1;
            public Activity Fim;
            public bool ParaTras;
        }

        public static Device Current
        {
            get { return atual; }
        }

        /// <summary>Loads the app, reads its manifest, launches its MainLauncher activity and settles.</summary>
        public Device(DeviceOptions options)
        {
            if (options == null || string.IsNullOrEmpty(options.AppAssembly))
                throw new ArgumentException("DeviceOptions.AppAssembly is required");
            if (atual != null)
                throw new InvalidOperationException("another Device is running; Dispose it first");
            Options = options;
            if (string.IsNullOrEmpty(options.DataFolder))
                options.DataFolder = DeviceOptions.DefaultDataFolder;
            options.DataFolder = Path.GetFullPath(options.DataFolder);
            Directory.CreateDirectory(options.DataFolder);
            if (options.InstalledPackages == null)
                options.InstalledPackages = new List<string>();
            HandedIntents = new List<Intent>();
            atual = this;
            try
            {
                App = new Aplicativo(options);
                Aplicacao = new Application();
                tratador = (s, e) => RegistrarExcecao(e.ExceptionObject as Exception);
                AppDomain.CurrentDomain.UnhandledException += tratador;

                // Work the app queues from the UI thread carries this value in its execution
                // context, so the device knows which pool threads run the app's work.
                rastreio = new AsyncLocal<object>(MudouContexto);
                var pronto = new ManualResetEventSlim();
                threadUi = new Thread(() =>
                {
                    rastreio.Value = this;
                    SynchronizationContext.SetSynchronizationContext(new ContextoUi(this));
                    pronto.Set();
                    Laco();
                }) { IsBackground = true, Name = "main" };
                threadUi.Start();
                pronto.Wait();

                PedirInicio(new Intent(Aplicacao, App.Lancador) { Action = Intent.ActionMain }, null, -1);
                Acomodar();
                lock (eventos)
                    eventosMostrados = eventos.Count;
            }
            catch
            {
                Dispose();
                throw;
            }
        }

        public DeviceOptions Options { get; private set; }

        internal Aplicativo App { get; private set; }

        internal Application Aplicacao { get; private set; }

        /// <summary>Intents handed to other apps, in order.</summary>
        public List<Intent> HandedIntents { get; private set; }

        public Activity TopActivity
        {
            get { return Invocar(() => Topo); }
        }

        /// <summary>The current screen, with the toasts, intents and errors since the last command.</summary>
        public string Screen
        {
            get { return Tela.Desenhar(this, null); }
        }

        /// <summary>Runs one command on the UI thread, waits until the app settles, returns the screen.</summary>
        public string Execute(string command)
        {
            if (Thread.CurrentThread == threadUi)
                throw new InvalidOperationException("Execute is called from outside the UI thread");
            lock (eventos)
            {
                eventos.RemoveRange(0, eventosMostrados);
                eventosMostrados = 0;
            }
            string erro = null;
            try
            {
                Invocar(() => { Tela.Executar(this, command); return 0; });
            }
            catch (ErroDeComando ex)
            {
                erro = ex.Message;
            }
            catch (Exception ex)
            {
                RegistrarExcecao(ex);
            }
            Acomodar();
            return Tela.Desenhar(this, erro, true);
        }

        public void Dispose()
        {
            lock (trava)
            {
                encerrado = true;
                Monitor.PulseAll(trava);
            }
            if (threadUi != null && threadUi != Thread.CurrentThread)
                threadUi.Join(2000);
            if (tratador != null)
                AppDomain.CurrentDomain.UnhandledException -= tratador;
            if (atual == this)
                atual = null;
        }

        // ---- UI thread ----

        private class ContextoUi : SynchronizationContext
        {
            private readonly Device device;

            public ContextoUi(Device device)
            {
                this.device = device;
            }

            public override void Post(SendOrPostCallback d, object state)
            {
                device.Postar(() => d(state));
            }

            public override void Send(SendOrPostCallback d, object state)
            {
                device.Invocar(() => { d(state); return 0; });
            }

            public override SynchronizationContext CreateCopy()
            {
                return this;
            }
        }

        private void Laco()
        {
            while (true)
            {
                Action acao;
                lock (trava)
                {
                    while (fila.Count == 0 && !encerrado)
                        Monitor.Wait(trava);
                    if (encerrado)
                        return;
                    acao = fila.Dequeue();
                    executando = true;
                }
                try
                {
                    acao();
                }
                catch (Exception ex)
                {
                    // An exception from queued work is recorded and the loop carries on. On the
                    // Android main looper, an uncaught exception ends the app's process instead.
                    RegistrarExcecao(ex);
                }
                finally
                {
                    bool dialogo = Topo != null && Topo.Dialogos.Any(d => d.Mostrando);
                    lock (trava)
                    {
                        executando = false;
                        dialogoNoTopo = dialogo;
                    }
                }
            }
        }

        internal void Postar(Action acao)
        {
            lock (trava)
            {
                fila.Enqueue(acao);
                Monitor.PulseAll(trava);
            }
        }

        internal bool NaThreadUiAgora
        {
            get { return Thread.CurrentThread == threadUi; }
        }

        internal void NaThreadUi(Action acao)
        {
            if (NaThreadUiAgora)
                acao();
            else
                Postar(acao);
        }

        internal T Invocar<T>(Func<T> funcao)
        {
            if (NaThreadUiAgora)
                return funcao();
            T resultado = default(T);
            Exception erro = null;
            var feito = new ManualResetEventSlim();
            Postar(() =>
            {
                try
                {
                    resultado = funcao();
                }
                catch (Exception ex)
                {
                    erro = ex;
                }
                finally
                {
                    feito.Set();
                }
            });
            if (!feito.Wait(LIMITE_MS))
                throw new TimeoutException("the UI thread is busy");
            if (erro != null)
                ExceptionDispatchInfo.Capture(erro).Throw();
            return resultado;
        }

        private void MudouContexto(AsyncLocalValueChangedArgs<object> args)
        {
            if (!args.ThreadContextChanged)
                return;
            Thread thread = Thread.CurrentThread;
            if (thread == threadUi || !thread.IsThreadPoolThread)
                return;
            lock (trabalhos)
            {
                if (args.CurrentValue == this)
                    trabalhos.Add(thread);
                else
                    trabalhos.Remove(thread);
            }
        }

        /// <summary>
        /// 2: the UI queue is empty and no background work of the app runs; 1: the same, except
        /// for pool threads that all wait while a dialog is open (waiting on the user); 0: busy.
        /// </summary>
        private int NivelDeRepouso()
        {
            bool dialogo;
            lock (trava)
            {
                if (fila.Count > 0 || executando || transicoes.Count > 0)
                    return 0;
                dialogo = dialogoNoTopo;
            }
            Thread[] ativos;
            lock (trabalhos)
                ativos = trabalhos.ToArray();
            if (ativos.Length == 0)
                return 2;
            if (dialogo && ativos.All(t => (t.ThreadState & System.Threading.ThreadState.WaitSleepJoin) != 0))
                return 1;
            return 0;
        }

        /// <summary>Waits until the app has settled (see NivelDeRepouso), at most 40 s.</summary>
        private void Acomodar()
        {
            var relogio = Stopwatch.StartNew();
            long quieto = -1, bloqueado = -1;
            while (relogio.ElapsedMilliseconds < LIMITE_MS)
            {
                int nivel = NivelDeRepouso();
                long agora = relogio.ElapsedMilliseconds;
                quieto = nivel == 2 ? (quieto < 0 ? agora : quieto) : -1;
                bloqueado = nivel >= 1 ? (bloqueado < 0 ? agora : bloqueado) : -1;
                if ((quieto >= 0 && agora - quieto >= QUIETO_MS) || (bloqueado >= 0 && agora - bloqueado >= BLOQUEADO_MS))
                    return;
                Thread.Sleep(15);
            }
            Registrar("(the app was still busy after 40 s)");
        }

        // ---- events shown once under the screen ----

        internal void Registrar(string linha)
        {
            lock (eventos)
                eventos.Add(linha);
        }

        internal void RegistrarExcecao(Exception ex)
        {
            while (ex is TargetInvocationException && ex.InnerException != null)
                ex = ex.InnerException;
            Registrar("exception: " + ex);
        }

        internal List<string> Eventos(bool marcarMostrados)
        {
            lock (eventos)
            {
                if (marcarMostrados)
                    eventosMostrados = eventos.Count;
                return new List<string>(eventos);
            }
        }

        // ---- activities ----

        internal Activity Topo
        {
            get { return pilha.Count == 0 ? null : pilha[pilha.Count - 1]; }
        }

        internal bool EmSegundoPlano
        {
            get { return paraTras; }
        }

        /// <summary>
        /// An intent for one of the app's activities is queued and runs after the current
        /// callback; any other goes to "another app" at once.
        /// </summary>
        internal void PedirInicio(Intent intent, Activity origem, int codigo)
        {
            if (intent == null)
                throw new ArgumentNullException("intent");
            if (intent.Componente == null)
            {
                if (intent.Action == null)
                    throw new ActivityNotFoundException("No Activity found to handle Intent {}");
                // Any intent with an action but no component counts as handled by another app
                // here. Android throws ActivityNotFoundException when no installed activity
                // resolves it.
                lock (HandedIntents)
                    HandedIntents.Add(intent);
                Registrar("intent to another app: " + Tela.DescreverIntent(intent));
                return;
            }
            if (!typeof(Activity).IsAssignableFrom(intent.Componente))
                throw new ActivityNotFoundException("Unable to find explicit activity class " + intent.Componente.FullName);
            lock (trava)
            {
                transicoes.Add(new Transicao { Intent = intent, Origem = origem, Codigo = codigo });
                AgendarTransicoes();
            }
        }

        internal void PedirFim(Activity activity)
        {
            lock (trava)
            {
                if (activity.Finalizando)
                    return;
                activity.Finalizando = true;
                transicoes.Add(new Transicao { Fim = activity });
                AgendarTransicoes();
            }
        }

        internal void PedirParaTras()
        {
            lock (trava)
            {
                transicoes.Add(new Transicao { ParaTras = true });
                AgendarTransicoes();
            }
        }

        private void AgendarTransicoes()
        {
            if (transicoesAgendadas)
                return;
            transicoesAgendadas = true;
            fila.Enqueue(AplicarTransicoes);
            Monitor.PulseAll(trava);
        }

        /// <summary>
        /// Applies the starts and finishes asked during the previous callbacks, in order: the top
        /// activity pauses, new ones are created and started, the final top resumes and gets the
        /// focus (after its pending results), then the covered ones stop (NoHistory ones finish)
        /// and the finished ones are destroyed.
        /// </summary>
        private void AplicarTransicoes()
        {
            List<Transicao> ops;
            lock (trava)
            {
                ops = new List<Transicao>(transicoes);
                transicoes.Clear();
                transicoesAgendadas = false;
            }
            Activity antes = Topo;
            if (antes != null && antes.Estado == Activity.Estados.Retomada)
                Pausar(antes);
            var finalizadas = new List<Activity>();
            foreach (var op in ops)
            {
                if (op.ParaTras)
                {
                    paraTras = true;
                }
                else if (op.Fim != null)
                {
                    if (pilha.Remove(op.Fim))
                    {
                        finalizadas.Add(op.Fim);
                        DevolverResultado(op.Fim);
                    }
                }
                else
                {
                    paraTras = false;
                    Iniciar(op);
                }
            }
            Activity topo = Topo;
            if (topo != null && !paraTras && topo.Estado != Activity.Estados.Retomada)
                Retomar(topo);
            foreach (var a in pilha.ToList())
            {
                if (a == topo && !paraTras)
                    continue;
                if (a.Estado == Activity.Estados.Retomada)
                    Pausar(a);
                if (a.Estado != Activity.Estados.Parada)
                    Parar(a);
                if (NoHistory(a))
                {
                    pilha.Remove(a);
                    a.Finalizando = true;
                    Destruir(a);
                }
            }
            foreach (var a in finalizadas)
            {
                if (a.Estado == Activity.Estados.Retomada)
                    Pausar(a);
                if (a.Estado != Activity.Estados.Parada && a.Estado != Activity.Estados.Nova)
                    Parar(a);
                Destruir(a);
            }
        }

        private static ActivityAttribute Atributo(Type tipo)
        {
            return (ActivityAttribute)tipo.GetCustomAttributes(typeof(ActivityAttribute), false).FirstOrDefault();
        }

        private static bool NoHistory(Activity a)
        {
            var atributo = Atributo(a.GetType());
            return atributo != null && atributo.NoHistory;
        }

        internal string Rotulo(Activity a)
        {
            var atributo = Atributo(a.GetType());
            return atributo != null && atributo.Label != null ? App.ResolverTexto(atributo.Label) : App.Rotulo ?? a.GetType().Name;
        }

        private void Iniciar(Transicao op)
        {
            Type tipo = op.Intent.Componente;
            var atributo = Atributo(tipo);
            LaunchMode modo = atributo != null ? atributo.LaunchMode : LaunchMode.Multiple;
            Activity existente = null;
            if (op.Codigo < 0)
            {
                // SingleInstance and SingleTask both only reuse the newest unfinished instance in
                // the one stack here. On Android, singleTask also clears the activities above that
                // instance, and singleInstance keeps its activity alone in a task of its own.
                if ((op.Intent.Flags & ActivityFlags.ReorderToFront) != 0 || modo == LaunchMode.SingleInstance || modo == LaunchMode.SingleTask)
                    existente = pilha.LastOrDefault(a => a.GetType() == tipo && !a.Finalizando);
                else if (modo == LaunchMode.SingleTop && Topo != null && Topo.GetType() == tipo && !Topo.Finalizando)
                    existente = Topo;
            }
            // A reused instance is only moved to the top of the stack. Unlike Android, its
            // OnNewIntent is not called, and its Intent keeps the one it was first started with.
            if (existente != null)
            {
                pilha.Remove(existente);
                pilha.Add(existente);
                return;
            }
            var activity = (Activity)Activator.CreateInstance(tipo);
            activity.Intent = op.Intent;
            if (op.Codigo >= 0 && op.Origem != null)
            {
                activity.Chamador = op.Origem;
                activity.CodigoPedido = op.Codigo;
            }
            pilha.Add(activity);
            try
            {
                activity.ChamarOnCreate();
                activity.Estado = Activity.Estados.Criada;
                activity.ChamarOnStart();
                activity.Estado = Activity.Estados.Iniciada;
            }
            catch (Exception ex)
            {
                // The screen that failed to start is closed; the device keeps running.
                RegistrarExcecao(ex);
                Registrar("(" + tipo.FullName + " was closed: its start threw)");
                pilha.Remove(activity);
                activity.Estado = Activity.Estados.Destruida;
            }
        }

        private void DevolverResultado(Activity a)
        {
            if (a.Chamador == null)
                return;
            Activity chamador = a.Chamador;
            int codigo = a.CodigoPedido;
            Result resultado = a.CodigoResultado;
            Intent dados = a.DadosResultado;
            chamador.ResultadosPendentes.Add(() => chamador.ChamarOnActivityResult(codigo, resultado, dados));
        }

        private void Chamar(Action callback)
        {
            // A lifecycle callback that throws is recorded, and the transition goes on with its
            // next step. On Android such an exception crashes the app.
            try
            {
                callback();
            }
            catch (Exception ex)
            {
                RegistrarExcecao(ex);
            }
        }

        private void Retomar(Activity a)
        {
            if (a.Estado == Activity.Estados.Parada)
            {
                Chamar(a.ChamarOnRestart);
                Chamar(a.ChamarOnStart);
            }
            var resultados = a.ResultadosPendentes.ToList();
            a.ResultadosPendentes.Clear();
            foreach (var resultado in resultados)
                Chamar(resultado);
            Chamar(a.ChamarOnResume);
            a.Estado = Activity.Estados.Retomada;
            Chamar(() => a.OnWindowFocusChanged(true));
        }

        private void Pausar(Activity a)
        {
            Chamar(a.ChamarOnPause);
            a.Estado = Activity.Estados.Pausada;
            Chamar(() => a.OnWindowFocusChanged(false));
        }

        private void Parar(Activity a)
        {
            Chamar(a.ChamarOnStop);
            a.Estado = Activity.Estados.Parada;
        }

        private void Destruir(Activity a)
        {
            foreach (var d in a.Dialogos)
                d.Mostrando = false;
            a.Dialogos.Clear();
            Chamar(a.ChamarOnDestroy);
            a.Estado = Activity.Estados.Destruida;
        }

        // ---- dialogs ----

        internal void MostrarDialogo(Dialog dialogo)
        {
            NaThreadUi(() =>
            {
                dialogo.Dono.Dialogos.Remove(dialogo);
                dialogo.Dono.Dialogos.Add(dialogo);
            });
        }

        internal void FecharDialogo(Dialog dialogo)
        {
            NaThreadUi(() => dialogo.Dono.Dialogos.Remove(dialogo));
        }

        /// <summary>The dialog on top of the top activity, if one is open.</summary>
        internal Dialog DialogoAberto
        {
            get { return Topo == null ? null : Topo.Dialogos.LastOrDefault(d => d.Mostrando); }
        }

        // ---- storage ----

        internal Preferencias Preferencias(string nome)
        {
            lock (preferencias)
            {
                Preferencias prefs;
                if (!preferencias.TryGetValue(nome, out prefs))
                {
                    prefs = new Preferencias(Path.Combine(Options.DataFolder, "shared_prefs", nome + ".xml"));
                    preferencias[nome] = prefs;
                }
                return prefs;
            }
        }
    }

    /// <summary>A command the device cannot carry out (unknown view, no dialog...).</summary>
    internal class ErroDeComando : Exception
    {
        public ErroDeComando(string message) : base(message)
        {
        }
    }
}
