/*
 * Hands out one shared InvoiceBookManager through Instance. The private constructor stops other
 * code from creating more, and GetCurrentInvoiceBook returns a newly built InvoiceBookEntity on
 * each call.
 */
using CalbeRo.Models;
using CalbeRo.EntityDA;

namespace CalbeRo.Invoice
{
    public class InvoiceBookManager
    {
        private InvoiceBookManager() { }

        public static InvoiceBookManager Instance()
        {
            return invoiceBookManger;
        }

        public InvoiceBookEntity GetCurrentInvoiceBook()
        {
            InvoiceBookDA invoDA = new InvoiceBookDA();
            InvoiceBookEntity currenET = new InvoiceBookEntity();
            return currenET;
        }

        private static InvoiceBookManager invoiceBookManger = new InvoiceBookManager();
    }
}
