/*
 * Describes a consumable order: its status code and name, date, total, shipped flag, owning
 * commerce and user, and payment order number, plus nested shipment, bank office and product
 * detail objects.
 */
using System;
using System.Collections.Generic;

namespace ViewModels
{
    public class ConsumableOrderViewModel
    {
        public int ConsumableOrderId { get; set; }

        public int Status { get; set; }

        public string StatusName { get; set; }

        public DateTime Date { get; set; }

        public double Total { get; set; }

        public bool IsShipped { get; set; }

        public string CommercePid { get; set; }

        public int UserId { get; set; }
        
        public int PaymentNumOrden { get; set; }

        /// <summary>
        /// ProductsIds holds bare product ids, while ProductDetails holds full detail objects;
        /// either list is null until it is set.
        /// </summary>
        public List<int> ProductsIds { get; set; }

        public List<ConsumableOrderDetailViewModel> ProductDetails { get; set; }

        public ConsumableOrderShipmentViewModel ConsumableOrderShipment { get; set; }

        public BankOfficeViewModel BankOffice { get; set; }
    }
}
