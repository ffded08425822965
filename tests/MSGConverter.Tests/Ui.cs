using System;
using System.Linq;
using System.Reflection;
using System.Runtime.ExceptionServices;
using System.Threading;

namespace MSGConverter.Tests
{
    // Small helpers for the window tests: an STA thread for Windows Forms, and reflection on the
    // window's private members.
    static class Ui
    {
        const BindingFlags All = BindingFlags.Instance | BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic;

        // Runs body on the one STA thread that all window tests share (Mono's Windows Forms
        // serves a single UI thread), and rethrows what it threw; fails after timeoutSeconds (a
        // modal box that nobody answers would otherwise hang the run).
        public static void RunSta(Action body, int timeoutSeconds = 300)
        {
            Exception error = null;
            var done = new ManualResetEventSlim();
            Queue.Add(() => { try { body(); } catch (Exception e) { error = e; } finally { done.Set(); } });
            if (!done.Wait(TimeSpan.FromSeconds(timeoutSeconds)))
                throw new TimeoutException("the UI thread did not finish in " + timeoutSeconds + " s");
            if (error != null)
                ExceptionDispatchInfo.Capture(error).Throw();
        }

        static readonly System.Collections.Concurrent.BlockingCollection<Action> Queue = StartUiThread();

        static System.Collections.Concurrent.BlockingCollection<Action> StartUiThread()
        {
            var queue = new System.Collections.Concurrent.BlockingCollection<Action>();
            var thread = new Thread(() => { foreach (var action in queue.GetConsumingEnumerable()) action(); });
            thread.SetApartmentState(ApartmentState.STA);
            thread.IsBackground = true;
            thread.Start();
            return queue;
        }

        public static T Get<T>(object target, string name)
        {
            return (T)Field(target.GetType(), name).GetValue(target);
        }

        public static void Set(object target, string name, object value)
        {
            Field(target.GetType(), name).SetValue(target, value);
        }

        public static object Call(object target, string name, params object[] args)
        {
            return Invoke(target.GetType(), target, name, args);
        }

        // A static method of a type found by its simple name in the program or the stubs.
        public static object CallStatic(string typeName, string name, params object[] args)
        {
            var program = typeof(MainWindow).Assembly;
            var type = program.GetReferencedAssemblies().Where(a => a.Name == "Stubs").Select(Assembly.Load)
                .Prepend(program).SelectMany(a => a.GetTypes()).First(t => t.Name == typeName);
            return Invoke(type, null, name, args);
        }

        static object Invoke(Type type, object target, string name, object[] args)
        {
            var method = type.GetMethods(All).First(m => m.Name == name && m.GetParameters().Length == args.Length);
            try { return method.Invoke(target, args); }
            catch (TargetInvocationException e) { ExceptionDispatchInfo.Capture(e.InnerException).Throw(); throw; }
        }

        static FieldInfo Field(Type type, string name)
        {
            for (var t = type; t != null; t = t.BaseType)
            {
                var field = t.GetField(name, All);
                if (field != null) return field;
            }
            throw new MissingFieldException(type.Name, name);
        }
    }
}
