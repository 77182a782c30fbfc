/*
 * Immutable event data holding two integers, Hidden and Dynamic, which are set once by the
 * constructor and exposed only through getters.
 */
using System;

namespace BRITEZA.RENRILIN.AddIns {
    public class ColumnsVisibleChangedEventArgs : EventArgs {
        private int hidden;
        private int dynamic;
        public ColumnsVisibleChangedEventArgs(int hidden, int dynamic) {
            this.hidden = hidden;
            this.dynamic = dynamic;
        }
        public int Hidden {
            get { return hidden; }
        }
        public int Dynamic {
            get { return dynamic; }
        }
    }
}
