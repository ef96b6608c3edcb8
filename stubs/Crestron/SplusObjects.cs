// Stand-in for the control processor's SIMPL+ runtime (Crestron.Logos.SplusObjects,
// Crestron.Logos.SplusLibrary, Amib.Threading.Internal): only the members that the user modules
// call, plus a small host-side surface (Start, GetSignal, OutputWritten, SplusSignal's GetValue and
// SetValue) through which a host program creates a module, drives its inputs and reads its outputs.
// Handlers run on the caller's thread.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using Crestron.SimplSharp;
using Crestron.Logos.SplusObjects;
using Amib.Threading.Internal;

namespace Amib.Threading.Internal
{
    /// <summary>
    /// An input's change handler
    /// </summary>
    public delegate object SmartThreadSPLUSGLobalEventHandler(object eventInfo);
}

namespace Crestron.Logos.SplusLibrary
{
    public static class Functions
    {
        public static int Min(int a, int b)
        {
            return Math.Min(a, b);
        }

        public static int Max(int a, int b)
        {
            return Math.Max(a, b);
        }

        public static int BoolToInt(bool value)
        {
            return value ? 1 : 0;
        }

        public static bool TestForTrue(int value)
        {
            return value != 0;
        }

        /// <summary>
        /// 1-based position, within its InOutArray, of the input that raised the event
        /// </summary>
        public static ushort GetLastModifiedArrayIndex(SignalEventArgs args)
        {
            return args._signal._arrayIndex;
        }
    }
}

namespace Crestron.Logos.SplusObjects
{
    public enum CrestronStringEncoding
    {
        eEncodingASCII
    }

    [AttributeUsage(AttributeTargets.Class | AttributeTargets.Field)]
    public class SplusStructAttribute : Attribute
    {
        public SplusStructAttribute(int size, bool isNvram, bool isPacked)
        {
        }
    }

    /// <summary>
    /// The module's non-volatile variables; nothing is kept across restarts here
    /// </summary>
    public class SplusStructureBase
    {
        public SplusStructureBase(SplusObject caller)
        {
        }

        public void PopulateCustomAttributeList(bool isNvram)
        {
        }
    }

    public class SplusExecutionContext
    {
        public int SourceCodeLine { get; set; }
    }

    /// <summary>
    /// The event handed to an input's handlers
    /// </summary>
    public class SignalEventArgs : EventArgs
    {
        internal SplusSignal _signal;

        internal SignalEventArgs(SplusSignal signal)
        {
            _signal = signal;
        }
    }

    public class InputChangeHandlerWrapper
    {
        SmartThreadSPLUSGLobalEventHandler _handler;

        /// <summary>
        /// isAsync is not kept: Invoke calls the handler at once on the thread that wrote the
        /// input, whereas the SIMPL+ runtime runs an event handler on a thread of its own.
        /// </summary>
        public InputChangeHandlerWrapper(SmartThreadSPLUSGLobalEventHandler handler, bool isAsync)
        {
            _handler = handler;
        }

        internal void Invoke(SignalEventArgs args)
        {
            _handler(args);
        }
    }

    /// <summary>
    /// Base of every input, output and parameter; the host reads and writes each one as text
    /// </summary>
    public abstract class SplusSignal
    {
        protected readonly SplusObject _owner;

        /// <summary>
        /// 1-based position in an InOutArray, 0 outside one
        /// </summary>
        internal ushort _arrayIndex;

        protected SplusSignal(SplusObject owner)
        {
            _owner = owner;
        }

        /// <summary>
        /// Name as the module's field gives it, with # and $ restored (SCREENCHANNEL[3])
        /// </summary>
        public string Name { get; internal set; }

        public abstract string GetValue();

        /// <summary>
        /// Write from the host; false when this is an output or the text does not fit
        /// </summary>
        public virtual bool SetValue(string value)
        {
            return false;
        }

        protected void RunHandlers(List<InputChangeHandlerWrapper> handlers)
        {
            foreach (InputChangeHandlerWrapper handler in handlers.ToArray())
            {
                handler.Invoke(new SignalEventArgs(this));
            }
        }

        protected void Written()
        {
            _owner.OnOutputWritten(this);
        }
    }

    public class DigitalInput : SplusSignal
    {
        ushort _value;

        public DigitalInput(uint number, SplusObject owner) : base(owner)
        {
        }

        public List<InputChangeHandlerWrapper> OnDigitalPush { get; } = new List<InputChangeHandlerWrapper>();
        public List<InputChangeHandlerWrapper> OnDigitalRelease { get; } = new List<InputChangeHandlerWrapper>();

        public ushort Value
        {
            get { return _value; }
        }

        public override string GetValue()
        {
            return _value.ToString();
        }

        /// <summary>
        /// 0 to 1 runs the push handlers, 1 to 0 the release handlers
        /// </summary>
        public override bool SetValue(string value)
        {
            if (value != "0" && value != "1") return false;
            ushort old = _value;
            _value = ushort.Parse(value);
            if (old == 0 && _value == 1) RunHandlers(OnDigitalPush);
            else if (old == 1 && _value == 0) RunHandlers(OnDigitalRelease);
            return true;
        }
    }

    public class AnalogInput : SplusSignal
    {
        ushort _value;

        public AnalogInput(uint number, SplusObject owner) : base(owner)
        {
        }

        public AnalogInput(uint number, uint arrayBase, SplusObject owner) : base(owner)
        {
            _arrayIndex = (ushort)(number - arrayBase + 1);
        }

        public List<InputChangeHandlerWrapper> OnAnalogChange { get; } = new List<InputChangeHandlerWrapper>();

        public ushort UshortValue
        {
            get { return _value; }
        }

        public override string GetValue()
        {
            return _value.ToString();
        }

        /// <summary>
        /// The change handlers run only when the value changes
        /// </summary>
        public override bool SetValue(string value)
        {
            ushort newValue;
            if (!ushort.TryParse(value, out newValue)) return false;
            if (newValue != _value)
            {
                _value = newValue;
                RunHandlers(OnAnalogChange);
            }
            return true;
        }
    }

    public class StringInput : SplusSignal
    {
        string _value = string.Empty;
        int _maxLength;

        public StringInput(uint number, int maxLength, SplusObject owner) : base(owner)
        {
            _maxLength = maxLength;
        }

        public List<InputChangeHandlerWrapper> OnSerialChange { get; } = new List<InputChangeHandlerWrapper>();

        public SimplSharpString ToSimplSharpString()
        {
            return new SimplSharpString(_value);
        }

        public override string GetValue()
        {
            return _value;
        }

        /// <summary>
        /// Keeps at most the declared length, then runs the change handlers
        /// </summary>
        public override bool SetValue(string value)
        {
            _value = value.Length > _maxLength ? value.Substring(0, _maxLength) : value;
            RunHandlers(OnSerialChange);
            return true;
        }
    }

    /// <summary>
    /// Base of the digital and analog outputs
    /// </summary>
    public abstract class ValueOutput : SplusSignal
    {
        ushort _value;

        protected ValueOutput(SplusObject owner) : base(owner)
        {
        }

        public ushort Value
        {
            get { return _value; }
            set { _value = value; Written(); }
        }

        public override string GetValue()
        {
            return _value.ToString();
        }
    }

    public class DigitalOutput : ValueOutput
    {
        public DigitalOutput(uint number, SplusObject owner) : base(owner)
        {
        }
    }

    public class AnalogOutput : ValueOutput
    {
        public AnalogOutput(uint number, SplusObject owner) : base(owner)
        {
        }
    }

    public class StringOutput : SplusSignal
    {
        string _value = string.Empty;

        public StringOutput(uint number, SplusObject owner) : base(owner)
        {
        }

        public void UpdateValue(string value)
        {
            _value = value;
            Written();
        }

        public void UpdateValue(CrestronString value)
        {
            UpdateValue(value.ToString());
        }

        public override string GetValue()
        {
            return _value;
        }
    }

    public class StringParameter : SplusSignal
    {
        string _value = string.Empty;

        public StringParameter(uint number, SplusObject owner) : base(owner)
        {
        }

        public SimplSharpString ToSimplSharpString()
        {
            return new SimplSharpString(_value);
        }

        public override string GetValue()
        {
            return _value;
        }

        public override bool SetValue(string value)
        {
            _value = value;
            return true;
        }
    }

    public class UShortParameter : SplusSignal
    {
        ushort _value;

        public UShortParameter(uint number, SplusObject owner) : base(owner)
        {
        }

        public ushort Value
        {
            get { return _value; }
        }

        public override string GetValue()
        {
            return _value.ToString();
        }

        public override bool SetValue(string value)
        {
            return ushort.TryParse(value, out _value);
        }
    }

    /// <summary>
    /// A module's string variable of fixed capacity
    /// </summary>
    public class CrestronString
    {
        string _value = string.Empty;
        int _capacity;

        public CrestronString(CrestronStringEncoding encoding, int capacity, SplusObject owner)
        {
            _capacity = capacity;
        }

        public void UpdateValue(SimplSharpString value)
        {
            string text = value.ToString();
            _value = text.Length > _capacity ? text.Substring(0, _capacity) : text;
        }

        public override string ToString()
        {
            return _value;
        }
    }

    /// <summary>
    /// Array of signals, indexed from 1
    /// </summary>
    public class InOutArray<T> : IEnumerable where T : SplusSignal
    {
        T[] _items;

        public InOutArray(uint count, SplusObject owner)
        {
            _items = new T[count + 1];
        }

        public T this[int index]
        {
            get { return _items[index]; }
            set { _items[index] = value; }
        }

        public T this[uint index]
        {
            get { return _items[index]; }
            set { _items[index] = value; }
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            for (int i = 1; i < _items.Length; i++)
            {
                yield return _items[i];
            }
        }
    }

    /// <summary>
    /// Base of a compiled SIMPL+ module
    /// </summary>
    public abstract class SplusObject
    {
        protected Dictionary<uint, DigitalInput> m_DigitalInputList = new Dictionary<uint, DigitalInput>();
        protected Dictionary<uint, AnalogInput> m_AnalogInputList = new Dictionary<uint, AnalogInput>();
        protected Dictionary<uint, StringInput> m_StringInputList = new Dictionary<uint, StringInput>();
        protected Dictionary<uint, DigitalOutput> m_DigitalOutputList = new Dictionary<uint, DigitalOutput>();
        protected Dictionary<uint, AnalogOutput> m_AnalogOutputList = new Dictionary<uint, AnalogOutput>();
        protected Dictionary<uint, StringOutput> m_StringOutputList = new Dictionary<uint, StringOutput>();
        protected Dictionary<uint, SplusSignal> m_ParameterList = new Dictionary<uint, SplusSignal>();
        protected SplusStructureBase NVRAM;

        string _instanceName;
        Dictionary<string, SplusSignal> _signals = new Dictionary<string, SplusSignal>();

        public SplusObject(string instanceName, string referenceId, CrestronStringEncoding encoding)
        {
            _instanceName = instanceName;
        }

        /// <summary>
        /// Host side: told of every write to an output
        /// </summary>
        public delegate void OutputWrittenHandler(SplusSignal output);

        public event OutputWrittenHandler OutputWritten;

        public virtual void LogosSplusInitialize()
        {
        }

        public virtual void LogosSimplSharpInitialize()
        {
        }

        public virtual object FunctionMain(object obj)
        {
            return obj;
        }

        /// <summary>
        /// Host side: run the initialise steps and FunctionMain, as the control program does, and
        /// name each signal after the module's field that holds it
        /// </summary>
        public void Start()
        {
            LogosSplusInitialize();
            LogosSimplSharpInitialize();
            foreach (FieldInfo field in GetType().GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
            {
                string name = field.Name.Replace("__POUND__", "#").Replace("__DOLLAR__", "$");
                object value = field.GetValue(this);
                if (value is SplusSignal)
                {
                    AddSignal(name, (SplusSignal)value);
                }
                else if (value is IEnumerable && field.FieldType.IsGenericType && field.FieldType.GetGenericTypeDefinition() == typeof(InOutArray<>))
                {
                    int index = 1;
                    foreach (SplusSignal signal in (IEnumerable)value)
                    {
                        AddSignal(string.Format("{0}[{1}]", name, index++), signal);
                    }
                }
            }
            FunctionMain(null);
        }

        void AddSignal(string name, SplusSignal signal)
        {
            signal.Name = name;
            _signals[name] = signal;
        }

        /// <summary>
        /// Host side: the signal of that name, or null
        /// </summary>
        public SplusSignal GetSignal(string name)
        {
            SplusSignal signal;
            return _signals.TryGetValue(name, out signal) ? signal : null;
        }

        internal void OnOutputWritten(SplusSignal output)
        {
            OutputWrittenHandler handler = OutputWritten;
            if (handler != null) handler(output);
        }

        protected SplusExecutionContext SplusThreadStartCode(SignalEventArgs args)
        {
            return new SplusExecutionContext();
        }

        protected SplusExecutionContext SplusSimplSharpDelegateThreadStartCode()
        {
            return new SplusExecutionContext();
        }

        protected SplusExecutionContext SplusFunctionMainStartCode()
        {
            return new SplusExecutionContext();
        }

        /// <summary>
        /// Initialisation is complete once Start runs FunctionMain
        /// </summary>
        protected void WaitForInitializationComplete()
        {
        }

        protected void ObjectCatchHandler(Exception e)
        {
            ErrorLog.Error("{0}: {1}", _instanceName, e);
        }

        protected void ObjectFinallyHandler(SignalEventArgs args)
        {
        }

        protected void ObjectFinallyHandler()
        {
        }
    }
}
