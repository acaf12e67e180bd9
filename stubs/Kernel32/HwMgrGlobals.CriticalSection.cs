// Stand-in for the Windows calls InitializeCriticalSection and DeleteCriticalSection, which
// this platform lacks: the lock's criticalSection object is held with Monitor from the one
// call until the other, on the same thread.
using System.Threading;

internal partial class HwMgrGlobals
{
  internal static void InitializeCriticalSection(object criticalSection)
  {
    Monitor.Enter(criticalSection);
  }

  internal static void DeleteCriticalSection(object criticalSection)
  {
    Monitor.Exit(criticalSection);
  }
}
