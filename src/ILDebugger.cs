/*
 * Gives managed code a view of a native debugger: plain structs describe processes, app domains,
 * assemblies, modules, threads, log output and source positions, and public delegate fields let
 * callers attach handlers whose parameters carry those structs. A static field holds one shared
 * instance that GetClass returns. SetBreakpoint copies its two strings into unmanaged UTF-16
 * buffers, hands them to Module1.akl together with the native debugger pointer, and frees both
 * buffers once that call returns.
 */
using System;
using System.Diagnostics;
using Microsoft.VisualC;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices; 


public partial class ILDebugger
{
        public class _Stepper
        {
            /// <summary>
            /// The finalizer runs on the garbage collector's finalizer thread at an unpredictable
            /// time after the object becomes unreachable, so the Module1.fkl call is not tied to
            /// any particular debugger event.
            /// </summary>
            ~_Stepper()
            {
                Module1.fkl();
            }
        };
        public static ILDebugger m_pclass = null;
        /// <summary>
        /// Returns the shared static instance, which is null until something assigns m_pclass.
        /// </summary>
        public static ILDebugger GetClass()
        {
            return m_pclass;
        }
        /// <summary>
        /// Native debugger pointer that SetBreakpoint forwards unchanged to Module1.akl.
        /// </summary>
        unsafe private _Debugger* m_ew;

        [MiscellaneousBits(1)]
        public struct DebugAppDomain
        {
            public UInt32 ID;
            public String Name;
            public UInt32 ProcessID;
            public String[] AssemblyNames; 
        };
        [MiscellaneousBits(1)]
        public struct DebugProcess
        {
            public DebugAppDomain[] AppDomains;
            public DebugThread[] Threads;
            public UInt32 HelperThreadID;
            public UInt32 ID;
        };
        [MiscellaneousBits(1)]
        public struct DebugAssembly
        {
            /// <summary>
            /// The app domain is embedded by value, so each assembly holds its own copy and later
            /// changes to the original struct do not show up here.
            /// </summary>
            public DebugAppDomain AppDomain; 
            public String Name;
            public UInt32 ProcessID;
        };
        [MiscellaneousBits(1)]
        public struct DebugModule
        {
            public DebugAssembly Assembly; 
            public String Name;     
            public UInt32 ProcessID;
            public UInt32 Size;
            public bool IsInMemory;
            public bool IsDynamic;
        };
        [MiscellaneousBits(1)]
        public struct DebugThread
        {
            public DebugAppDomain AppDomain; 
            public UInt32 ID;     
            public UInt32 ProcessID;
        };
        [MiscellaneousBits(1)]
        public struct DebugLogMessage
        {
            public Int32 Level;
            public String SwitchName;
            public String Message;
        };
        [MiscellaneousBits(1)]
        public struct DebugLogSwitch
        {
            public Int32 Level;
            public UInt32 Reason;
            public String Name;
            public String ParentName;
        };
        [MiscellaneousBits(1)]
        public struct DebugStepper
        {
            public String FileName;
            public UInt32 Line;
        };

        /// <summary>
        /// Values are set explicitly and do not follow declaration order, so conversions to and
        /// from int must use these numbers, for example Exit is 6 and None is 7.
        /// </summary>
        public enum StepReasons : int {
            ExceptionHandler	= 4,
            None		= 7,
            Exit		= 6,
            Intercept	= 5,
            ExceptionFilter	= 3,
            Call		= 2,
            Return		= 1,
            Normal		= 0
        }
        unsafe public  ICorDebugStepper* step;
        unsafe public  UInt16* path;
        unsafe public  UInt16* exePath;
        public  _Stepper Stepper;
        public delegate void AppDomainEventHandler(DebugProcess Process, DebugAppDomain AppDomain);
        public delegate void ProcessEventHandler(DebugProcess Process);
        public delegate void ModuleEventHandler(DebugAppDomain AppDomain, DebugModule Module);
        public delegate void ThreadEventHandler(DebugAppDomain AppDomain, DebugThread Thread);
        public delegate void NameChangeEventHandler(DebugAppDomain AppDomain);
        public delegate void AssemblyEventHandler(DebugAppDomain AppDomain, DebugAssembly Assembly);
        public delegate void	LogMessageEventHandler(DebugAppDomain AppDomain, DebugThread Thread, DebugLogMessage LogMessage);
        public delegate void	LogSwitchEventHandler(DebugAppDomain AppDomain, DebugThread Thread, DebugLogSwitch LogSwitch);
        public delegate void	DebuggerErrorEventHandler(DebugProcess Process, String Message, UInt32 ErrorCode);
        public delegate void BreakEventHandler(DebugAppDomain AppDomain, DebugThread Thread, DebugStepper Stepper);
        public delegate void StepEventHandler(DebugAppDomain AppDomain, DebugThread Thread, DebugStepper Stepper, StepReasons Reason);
        public delegate void	ExceptionEventHandler(DebugAppDomain AppDomain, DebugThread Thread, DebugStepper Stepper, String Type);


        /// <summary>
        /// These handlers are plain public fields rather than events, so any code holding the
        /// instance can replace or invoke them, and invoking one that was never assigned throws
        /// NullReferenceException.
        /// </summary>
        public AppDomainEventHandler CreateAppDomain;
        public AppDomainEventHandler ExitAppDomain;

        public ProcessEventHandler ExitProcess;
        public ProcessEventHandler CreateProcessA;

        public ModuleEventHandler LoadModule;
        public ModuleEventHandler UnloadModule;

        public ThreadEventHandler CreateThread;
        public ThreadEventHandler ExitThread;

        public NameChangeEventHandler NameChange;

        public AssemblyEventHandler LoadAssembly;
        public AssemblyEventHandler UnloadAssembly;

        public LogMessageEventHandler LogMessage;
        public LogSwitchEventHandler LogSwitch;
        public DebuggerErrorEventHandler DebuggerError;
        public BreakEventHandler Break;
        /// <summary>
        /// Shares the BreakEventHandler signature with Break but is a separate field, so each needs
        /// its own handler.
        /// </summary>
        public BreakEventHandler Breakpoint;
        public StepEventHandler StepComplete;
        public ExceptionEventHandler Exception;

        public unsafe void SetBreakpoint(String ModuleName, String Source, uint Line, uint Column)
        {
            UInt16 * texts;
            UInt16 * textp;
            IntPtr ptext;
            IntPtr pptext;
            IntPtr temp; 
            IntPtr pemp; 

            // StringToHGlobalUni allocates a null-terminated UTF-16 copy of the string; a null
            // Source yields IntPtr.Zero, so the native side receives a null pointer.
            temp = Marshal.StringToHGlobalUni(Source);   
            pemp = temp;
            textp = (UInt16 *)pemp.ToPointer() ; 

            ptext = Marshal.StringToHGlobalUni(ModuleName);   
            pptext = ptext;
            texts = (UInt16 *)pptext.ToPointer() ; 

            // The module name buffer goes first and the source buffer second, and both must stay
            // allocated until this call returns, which is why they are freed only afterward.
            Module1.akl(m_ew, texts, textp, Line, Column);
            // Wrapping textp in a new IntPtr recreates the same address that StringToHGlobalUni
            // returned, so FreeHGlobal releases exactly that allocation.
            temp = new IntPtr(textp);
            Marshal.FreeHGlobal(temp);

            // Releases the module name buffer the same way, pairing the second StringToHGlobalUni
            // allocation with its free.
            ptext = new IntPtr(texts);
            Marshal.FreeHGlobal(ptext);

        }
}
