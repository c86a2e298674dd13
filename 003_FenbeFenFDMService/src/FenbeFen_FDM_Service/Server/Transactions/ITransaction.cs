namespace FenbeFen_FDM_Service.Server.Transactions
{
    /// <summary>
    /// an interface to execute operation on DB in atomic way
    /// </summary>
    public interface ITransaction : System.IDisposable
    {
        /// <summary>
        /// to call when the operations succeded: update of DB is definitly made
        /// </summary>
        void Complete();
    }

    /// <summary>
    /// creates transaction scopes
    /// </summary>
    public interface ITransactionManager
    {
        /// <summary>
        /// create and start an operation thread that can be commited (that is an update on DB)
        /// </summary>
        /// <returns>a transaction object</returns>
        ITransactionScope CreateTransactionScope();
    }

    /// <summary>
    /// defines a complete transation base scope
    /// </summary>
    public interface ITransactionScope : System.IDisposable
    {
        /// <summary>
        /// to call when the work done inside the scope is correct and wants to makes
        /// permanent changes
        /// </summary>
        void Complete();
    }
}
