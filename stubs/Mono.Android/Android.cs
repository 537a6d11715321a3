// Stand-in for Mono.Android: only the Android types the Bravaria head uses, with an activity stack
// and a main-thread queue in place of Android's own, so the app runs without a device.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Threading;

namespace Android.Content
{
    public class Context
    {
    }
}

namespace Android.OS
{
    public class Bundle
    {
    }

    /// <summary>
    /// The main thread's queue: work posted from any thread runs here, in order, and async void
    /// operations started here are counted so the caller knows when the app is idle.
    /// </summary>
    public sealed class ColaPrincipal : SynchronizationContext
    {
        readonly Queue<(SendOrPostCallback, object)> trabajos = new Queue<(SendOrPostCallback, object)>();
        int operacionesEnCurso;

        public static ColaPrincipal Actual { get; private set; }
        public Thread Hilo { get; } = Thread.CurrentThread;

        /// <summary>
        /// Makes the calling thread the main thread, as Android does for its first process.
        /// </summary>
        public static ColaPrincipal Instalar()
        {
            Actual = new ColaPrincipal();
            SetSynchronizationContext(Actual);
            return Actual;
        }

        public override void Post(SendOrPostCallback d, object state)
        {
            lock (trabajos)
            {
                trabajos.Enqueue((d, state));
                Monitor.PulseAll(trabajos);
            }
        }

        public override SynchronizationContext CreateCopy() => this;

        public override void OperationStarted() => Interlocked.Increment(ref operacionesEnCurso);

        public override void OperationCompleted()
        {
            lock (trabajos)
            {
                operacionesEnCurso--;
                Monitor.PulseAll(trabajos);
            }
        }

        /// <summary>
        /// Runs queued work until nothing is queued and no async void operation is running; waits
        /// for work that other threads will post, up to the given limit.
        /// </summary>
        public void EjecutarHastaReposo(TimeSpan limite)
        {
            while (true)
            {
                (SendOrPostCallback accion, object estado) trabajo;
                lock (trabajos)
                {
                    while (trabajos.Count == 0)
                    {
                        if (operacionesEnCurso == 0)
                            return;
                        if (!Monitor.Wait(trabajos, limite))
                            throw new TimeoutException("La aplicación no ha quedado en reposo");
                    }
                    trabajo = trabajos.Dequeue();
                }
                trabajo.accion(trabajo.estado);
            }
        }
    }
}

namespace Android.Runtime
{
    public static class ResourceIdManager
    {
        /// <summary>
        /// The ids in Resource are final here: there are no libraries' ids to update.
        /// </summary>
        public static void UpdateIdValues()
        {
        }
    }
}

namespace Android.App
{
    using Android.Content;
    using Android.OS;

    [AttributeUsage(AttributeTargets.Class)]
    public sealed class ActivityAttribute : Attribute
    {
        public string Label { get; set; }
        public bool NoHistory { get; set; }
        public bool MainLauncher { get; set; }
        public string Icon { get; set; }
        public string Theme { get; set; }
    }

    public class Activity : Context
    {
        static readonly List<Activity> pila = new List<Activity>();

        /// <summary>
        /// The activity on top of the stack, or null once the last one has finished.
        /// </summary>
        public static Activity Actual => pila.LastOrDefault();

        public bool IsFinishing { get; private set; }

        protected virtual void OnCreate(Bundle savedInstanceState)
        {
        }

        public virtual void OnBackPressed() => Finish();

        public void Finish()
        {
            IsFinishing = true;
            pila.Remove(this);
        }

        public void StartActivity(Type type)
        {
            // An activity marked NoHistory leaves the stack once another one opens over it.
            if (GetType().GetCustomAttribute<ActivityAttribute>()?.NoHistory == true)
                Finish();
            Iniciar(type);
        }

        /// <summary>
        /// Starts the launcher activity of the given assembly, as Android does when the icon is tapped.
        /// </summary>
        public static Activity IniciarLanzador(Assembly ensamblado)
        {
            pila.Clear();
            return Iniciar(ensamblado.GetTypes().Single(t => t.GetCustomAttribute<ActivityAttribute>()?.MainLauncher == true));
        }

        static Activity Iniciar(Type tipo)
        {
            var actividad = (Activity)Activator.CreateInstance(tipo);
            pila.Add(actividad);
            actividad.OnCreate(null);
            return actividad;
        }
    }
}
