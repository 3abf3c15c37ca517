/*
 * Shared IUIDispatcher whose Dispatch drops every delegate and its arguments, and whose
 * CheckAccess always answers false.
 */
using System;

namespace RenriVel.Storage.Views;

public class DiscardingUIDispatcher : IUIDispatcher
{
   private DiscardingUIDispatcher()
   {
   }

   public static DiscardingUIDispatcher Instance { get; } = new DiscardingUIDispatcher();

   public void Dispatch(Delegate methodDelegate, params object[] parameters)
   {
      return;
   }

   public bool CheckAccess()
   {
      return false;
   }
}
