/*
 * Wraps an IDbTransaction with its connection plus Begin, End and Invalidate calls.
 */
using System.Data;

namespace LorsaNor
{
    public interface IDatabaseTransaction
    {
        IDatabaseConnection Connection { get; }
        IDbTransaction Transaction { get; }
        void Invalidate();
        void Begin();
        void End();
    }
}
