// Stand-in of Google Play services' Android.Gms.Tasks and the Android.Gms.Extensions await helper
// (no Android runs here): a task here is complete when made; listeners are called on the UI loop.
using System.Runtime.CompilerServices;

namespace Android.Gms.Tasks
{
    public interface IOnCompleteListener
    {
        void OnComplete(Task task);
    }

    public interface IOnSuccessListener
    {
        void OnSuccess(Java.Lang.Object result);
    }

    public interface IOnFailureListener
    {
        void OnFailure(Java.Lang.Exception e);
    }

    public class Task : Java.Lang.Object
    {
        internal Task(Java.Lang.Object result, Java.Lang.Exception exception)
        {
            Result = result;
            Exception = exception;
        }

        public virtual bool IsComplete => true;
        public virtual bool IsSuccessful => Exception == null;
        /// <summary>
        /// Reading Result of a failed task gives null in this stub; Android's getResult throws a
        /// RuntimeExecutionException that wraps the failure.
        /// </summary>
        public virtual Java.Lang.Object Result { get; }
        public virtual Java.Lang.Exception Exception { get; }

        public virtual Task AddOnCompleteListener(IOnCompleteListener listener)
        {
            Post(() => listener.OnComplete(this));
            return this;
        }

        public virtual Task AddOnSuccessListener(IOnSuccessListener listener)
        {
            if (IsSuccessful)
                Post(() => listener.OnSuccess(Result));
            return this;
        }

        public virtual Task AddOnFailureListener(IOnFailureListener listener)
        {
            if (!IsSuccessful)
                Post(() => listener.OnFailure(Exception));
            return this;
        }

        static void Post(System.Action action) => new Android.OS.Handler(Android.OS.Looper.MainLooper).Post(action);
    }

    public static class Tasks
    {
        public static Task ForResult(Java.Lang.Object result) => new Task(result, null);
        public static Task ForException(Java.Lang.Exception exception) => new Task(null, exception);
    }
}

namespace Android.Gms.Extensions
{
    public static class TasksExtensions
    {
        // `await task` gives the task's result, or throws its exception.
        public static TaskAwaiter<Java.Lang.Object> GetAwaiter(this Android.Gms.Tasks.Task task) => AsAsync(task).GetAwaiter();

        public static System.Threading.Tasks.Task<Java.Lang.Object> AsAsync(this Android.Gms.Tasks.Task task)
            => task.IsSuccessful
                ? System.Threading.Tasks.Task.FromResult(task.Result)
                : System.Threading.Tasks.Task.FromException<Java.Lang.Object>(task.Exception);
    }
}
