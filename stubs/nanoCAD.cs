// A plain stand-in for nanoCAD: the API members that the plug-in calls, and a command line that runs it.
using System;
using System.Linq;
using System.Reflection;
using HostMgd.EditorInput;
using Teigha.DatabaseServices;
using Teigha.Geometry;
using Teigha.Runtime;

namespace HostMgd.ApplicationServices
{
    public static class Application
    {
        public static DocumentCollection DocumentManager = new DocumentCollection();

        // Loads the plug-in as NETLOAD does, then runs each command typed at the prompt.
        public static void Main(string[] args)
        {
            Assembly plugin = Assembly.LoadFrom(args[0]);
            string name;
            while (!string.IsNullOrEmpty(name = Editor.Ask("Command")))
            {
                MethodInfo command = plugin.GetTypes().SelectMany(t => t.GetMethods()).FirstOrDefault(m =>
                    string.Equals(m.GetCustomAttribute<CommandMethodAttribute>()?.GlobalName, name, StringComparison.OrdinalIgnoreCase));
                command?.Invoke(Activator.CreateInstance(command.DeclaringType), null);
            }
        }
    }

    public class DocumentCollection { public Document MdiActiveDocument = new Document(); }

    public class Document { public Editor Editor = new Editor(); public Database Database = new Database(); }
}

namespace HostMgd.EditorInput
{
    public enum PromptStatus { Cancel, None, OK }

    public class PromptEntityOptions { public string Message; public PromptEntityOptions(string message) { Message = message; } }

    public class PromptDoubleOptions
    {
        public string Message;
        public bool AllowNegative = true, AllowZero = true;
        public PromptDoubleOptions(string message) { Message = message; }
    }

    public class PromptEntityResult { public PromptStatus Status; public ObjectId ObjectId; }

    public class PromptDoubleResult { public PromptStatus Status; public double Value; }

    public class Editor
    {
        internal static string Ask(string message)
        {
            Console.Write(message + ": ");
            return Console.ReadLine();
        }

        // A pick is typed: "circle R", "arc R DEGREES" or "point"; an empty line cancels it.
        public PromptEntityResult GetEntity(PromptEntityOptions options)
        {
            string[] w = (Ask(options.Message) ?? "").Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
            if (w.Length == 0)
                return new PromptEntityResult { Status = PromptStatus.Cancel };
            Entity picked = w[0] == "circle" ? new Curve(double.Parse(w[1]), 2 * Math.PI, true)
                : w[0] == "arc" ? new Curve(double.Parse(w[1]), double.Parse(w[2]) * Math.PI / 180, false) : new Entity();
            return new PromptEntityResult { Status = PromptStatus.OK, ObjectId = new ObjectId { Entity = picked } };
        }

        // Enter gives None; a value that is no number or is not allowed is asked for again.
        public PromptDoubleResult GetDouble(PromptDoubleOptions options)
        {
            string text;
            while (!string.IsNullOrEmpty(text = Ask(options.Message)))
            {
                double value;
                if (double.TryParse(text, out value) && (value > 0 || value < 0 && options.AllowNegative || value == 0 && options.AllowZero))
                    return new PromptDoubleResult { Status = PromptStatus.OK, Value = value };
                WriteMessage("Invalid value");
            }
            return new PromptDoubleResult { Status = PromptStatus.None };
        }

        public void WriteMessage(string message) { Console.WriteLine(message); }
    }
}

namespace Teigha.Runtime
{
    public class CommandMethodAttribute : Attribute { public string GlobalName; public CommandMethodAttribute(string name) { GlobalName = name; } }
}

namespace Teigha.DatabaseServices
{
    public enum OpenMode { ForRead }

    public struct ObjectId { internal Entity Entity; }

    public class Database { public TransactionManager TransactionManager = new TransactionManager(); }

    public class TransactionManager { public Transaction StartTransaction() { return new Transaction(); } }

    /// <summary>
    /// GetObject here returns the typed entity with no check of the open mode or the id, and
    /// Dispose does nothing, while in nanoCAD disposing a transaction that was never committed
    /// aborts it.
    /// </summary>
    public class Transaction : IDisposable { public Entity GetObject(ObjectId id, OpenMode mode) { return id.Entity; } public void Dispose() { } }

    public class Entity { }

    // A circle round the origin, or its arc from angle 0 to EndParam radians.
    public class Curve : Entity
    {
        readonly double radius;
        public readonly double EndParam;
        public readonly bool Closed;
        public Curve(double radius, double endParam, bool closed) { this.radius = radius; EndParam = endParam; Closed = closed; }
        public double GetDistanceAtParameter(double param) { return param * radius; }
        public Point3d GetPointAtDist(double dist) { return new Point3d { X = radius * Math.Cos(dist / radius), Y = radius * Math.Sin(dist / radius) }; }
    }
}

namespace Teigha.Geometry
{
    public struct Point3d { public double X, Y; }
}
