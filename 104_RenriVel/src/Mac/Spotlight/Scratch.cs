/*
 * Base with overridable Load and Save hooks that do nothing by default.
 */
namespace RenriVel.Mac.Spotlight {
    
    public class Scratch {
        
        public virtual void Load(IScratchPad scratchPad) {}
        
        public virtual void Save(IScratchPad scratchPad) {}
    }
}
