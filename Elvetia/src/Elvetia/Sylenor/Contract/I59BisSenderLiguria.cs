/*
 * Declares how Assistito59Bis records are sent for a user through an ISylenor over a DataDa to
 * DataA date range.
 */
using System;
using System.Collections.Generic;

using Beans;

namespace Elvetia.Sylenor.Contract
{
    public interface I59BisSenderLiguria
    {
        void send(List<Assistito59Bis> assistiti, User User, ISylenor Sylenor, DateTime DataDa, DateTime DataA);
    }
}
