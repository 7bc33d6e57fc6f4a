/*
 * Carries one key/value setting, with each string capped at 250 characters by validation.
 */
using System.ComponentModel.DataAnnotations;

namespace ViewModels
{
    public class ConfigViewModel
    {
        [StringLength(250)]
        public string Key { get; set; }
        [StringLength(250)]
        public string Value { get; set; }
    }
}
