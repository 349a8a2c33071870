// Stand-in for RSG (C-Sharp-Promise): promises; handlers added to a settled promise run at once.
using System;
using System.Collections.Generic;
using System.Linq;

namespace RSG {
    public interface IPromise {
        IPromise Then(Action onResolved);
        IPromise Then(Func<IPromise> onResolved);
        IPromise Catch(Action<Exception> onRejected);
    }

    public interface IPromise<PromisedT> {
        IPromise Then(Action<PromisedT> onResolved);
    }

    internal enum PromiseState { Pending, Rejected, Resolved }

    // The state both kinds of promise share: settled once, then runs the waiting handlers in order.
    internal sealed class Settlement {
        internal PromiseState state;
        internal Exception error;
        List<Action> _waiting = new List<Action>();

        internal void Settle(PromiseState to, Exception e) {
            // Settling a second time throws InvalidOperationException here, where RSG throws its
            // own PromiseStateException.
            if (state != PromiseState.Pending) throw new InvalidOperationException("Attempt to settle a promise that is already " + state);
            state = to;
            error = e;
            var waiting = _waiting;
            _waiting = null;
            foreach (var handler in waiting) handler();
        }

        internal void OnSettled(Action handler) {
            if (state == PromiseState.Pending) _waiting.Add(handler);
            else handler();
        }
    }

    public class Promise : IPromise {
        readonly Settlement _s = new Settlement();

        public void Resolve() => _s.Settle(PromiseState.Resolved, null);
        public void Reject(Exception ex) => _s.Settle(PromiseState.Rejected, ex);

        public static IPromise Resolved() {
            var p = new Promise();
            p.Resolve();
            return p;
        }

        public static IPromise Rejected(Exception ex) {
            var p = new Promise();
            p.Reject(ex);
            return p;
        }

        public IPromise Then(Action onResolved) => Then(() => { onResolved(); return null; });

        // Resolves when the promise the handler returns does; a throwing handler rejects.
        public IPromise Then(Func<IPromise> onResolved) {
            var result = new Promise();
            _s.OnSettled(() => {
                if (_s.state == PromiseState.Rejected) { result.Reject(_s.error); return; }
                IPromise next;
                try { next = onResolved(); } catch (Exception e) { result.Reject(e); return; }
                if (next == null) result.Resolve();
                else next.Then(result.Resolve).Catch(result.Reject);
            });
            return result;
        }

        // Resolves after the handler has dealt with a rejection; passes a resolution on.
        public IPromise Catch(Action<Exception> onRejected) {
            var result = new Promise();
            _s.OnSettled(() => {
                if (_s.state == PromiseState.Resolved) { result.Resolve(); return; }
                try { onRejected(_s.error); } catch (Exception e) { result.Reject(e); return; }
                result.Resolve();
            });
            return result;
        }

        public static IPromise All(params IPromise[] promises) => All((IEnumerable<IPromise>)promises);

        // Resolves when every promise has; rejects with the first rejection.
        public static IPromise All(IEnumerable<IPromise> promises) {
            var list = promises.ToList();
            var result = new Promise();
            int left = list.Count;
            if (left == 0) result.Resolve();
            foreach (var p in list) {
                p.Then(() => { if (--left == 0 && result._s.state == PromiseState.Pending) result.Resolve(); })
                    .Catch(e => { if (result._s.state == PromiseState.Pending) result.Reject(e); });
            }
            return result;
        }
    }

    public class Promise<PromisedT> : IPromise<PromisedT> {
        readonly Settlement _s = new Settlement();
        PromisedT _value;

        public void Resolve(PromisedT value) {
            if (_s.state == PromiseState.Pending) _value = value;
            _s.Settle(PromiseState.Resolved, null);
        }

        public void Reject(Exception ex) => _s.Settle(PromiseState.Rejected, ex);

        public IPromise Then(Action<PromisedT> onResolved) {
            var result = new Promise();
            _s.OnSettled(() => {
                if (_s.state == PromiseState.Rejected) { result.Reject(_s.error); return; }
                try { onResolved(_value); } catch (Exception e) { result.Reject(e); return; }
                result.Resolve();
            });
            return result;
        }

        // Resolves with the values in the order of the promises; rejects with the first rejection.
        public static IPromise<IEnumerable<PromisedT>> All(IEnumerable<IPromise<PromisedT>> promises) {
            var list = promises.ToList();
            var values = new PromisedT[list.Count];
            var result = new Promise<IEnumerable<PromisedT>>();
            int left = list.Count;
            if (left == 0) result.Resolve(values);
            for (int i = 0; i < list.Count; i++) {
                int n = i;
                list[n].Then(v => { values[n] = v; if (--left == 0 && result._s.state == PromiseState.Pending) result.Resolve(values); })
                    .Catch(e => { if (result._s.state == PromiseState.Pending) result.Reject(e); });
            }
            return result;
        }
    }
}
