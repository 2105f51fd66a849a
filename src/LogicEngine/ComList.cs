/*
 * Collects commands from any thread under one lock; GetCommands returns everything queued so far
 * and empties the list in the same locked step, so no command is returned twice.
 */
using System.Collections.Generic;

namespace LogicEngine {
  public class ComList {
    private readonly object                      comListLocker = new object();

    private readonly List <ITPCommand> comList       = new List<ITPCommand>();

    public void AddCommand (ITPCommand com) {
      lock (comListLocker) {
        comList.Add (com);
      }
    }

    public ITPCommand [] GetCommands () {
      lock (comListLocker) {
        var res = comList.ToArray ();
        comList.Clear ();
        return res;
      }
    }
  }
}
