var RootDir='';
function $(id) { return document.getElementById(id); }
function cleardiv(el) { el.style.display = 'none'; }
