// Stands in for the payment processor behind rpc/CheckoutMembership. It charges nothing: a payment is
// declined unless a test's own call has set Paid in this process (no route, setting or variable sets it).
namespace ObneRia.Backend;

public static class Billing
{
    public static bool Paid { get; set; }
}
